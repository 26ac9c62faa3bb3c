/*
 * Appends Application.version to the sibling TextMesh on Awake; in demo mode, unless
 * m_SettingsVersion is set, it replaces that text with a fixed string and shows m_Lines[1] instead
 * of m_Lines[0].
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(TextMesh))]
public class AddBuildVersion : MonoBehaviour 
{
    [SerializeField]
    private bool m_SettingsVersion = false;

    [SerializeField]
    private List<GameObject> m_Lines = new List<GameObject>();

	void Awake () 
    {
        GetComponent<TextMesh>().text += Application.version;
        if(!m_SettingsVersion && Helpers.IsDemoMode)
        {
            GetComponent<TextMesh>().text = "39 Days to Mars\nwww.studio.example";
            m_Lines[1].SetActive(true);
            m_Lines[0].SetActive(false);
        }
	}
}

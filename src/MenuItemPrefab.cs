/*
 * Inspector-set text, fade and timing fields, with no behaviour of its own.
 */
using UnityEngine;

public class MenuItemPrefab : MonoBehaviour {
	public TextMesh m_ItemName;
	public TextMesh m_ItemDescription;
	public TextMesh m_ItemButton;
	public GameObject m_Fade;
	public float m_ShowDescriptionTime = 2f;
	public float m_ShowHoldTime = 5f;
}

/*
 * Records a success or failure by enabling the first inactive mark in list order with the matching
 * sprite. When every mark is in use it only logs a warning.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeakWarning : MonoBehaviour
{
	public List<Icon> m_Marks = new List<Icon>();

	public GameObject m_Information;

	public Sprite m_SuccessSprite;

	public Sprite m_FailureSprite;

	public void Mark(bool a_Success)
	{
		Icon icon = this.m_Marks.Find((Icon m) => !Helpers.activeSelfT(m.gameObject));
		if (icon)
		{
			icon.Sprite = ((!a_Success) ? this.m_FailureSprite : this.m_SuccessSprite);
			Helpers.SetActiveT(icon.gameObject, true, null);
		}
		else
		{
			Debug.LogWarning("Attempting to mark warning that has no unused marks.", this);
		}
	}
}

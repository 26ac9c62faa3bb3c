/*
 * Visits every transform under m_Parent, including m_Parent itself. For each one that matches the
 * component type name or has exactly the filter name, it sends m_SendEvent with that object, gated
 * by its own dice roll.
 */
using UnityEngine;

public class RandomEventAction : SingleAction
{
	public GameObject m_Parent;

	public string m_SendEvent = "Event";

	public string m_NameFilter = string.Empty;

	public string m_ComponentFilter = string.Empty;

	public bool m_IncludeInactive = true;

	public float m_Percent = 0.5f;

	public override void OnAction()
	{
		foreach (Transform child in m_Parent.GetComponentsInChildren<Transform>(m_IncludeInactive))
		{
			if (child.GetComponent(m_ComponentFilter) != null || child.gameObject.name == m_NameFilter)
			{
				float roll = Dice.Value();
				// The event is sent when the roll is at or below m_Percent: with 0.5, a roll of
				// 0.3 sends and a roll of 0.7 does not.
				if (!(roll > m_Percent))
				{
					Events.Send(base.gameObject, m_SendEvent, child.gameObject);
				}
			}
		}
	}
}

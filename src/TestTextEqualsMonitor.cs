/*
 * Compares the text of TextMesh pairs taken from the same index of two lists. It combines the
 * equal/not-equal results with m_Condition and sends the true or false event.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestTextEqualsMonitor : SingleAction
{
	public Helpers.TrueCondition m_Condition;
	public List<TextMesh> m_CompareA = new List<TextMesh>();
	public List<TextMesh> m_CompareB = new List<TextMesh>();
	public string m_TrueEvent = "True";
	public string m_FalseEvent = "False";
	public GameObject m_TrueTarget;
	public GameObject m_FalseTarget;

	public override void OnAction()
	{
		base.OnAction();
		// If A is empty or the two lists differ in length, nothing is sent.
		if (m_CompareA.Count == 0 || m_CompareB.Count != m_CompareA.Count)
            return;

		List<bool> lConditionResult = new List<bool>();

		for (int i = 0; i < m_CompareA.Count; i++)
			lConditionResult.Add(m_CompareA[i].text == m_CompareB[i].text);

		if (Helpers.ApplyConditionToBooleans(m_Condition, lConditionResult))
			Events.Send(gameObject, m_TrueEvent, m_TrueTarget != null ? m_TrueTarget : gameObject);
		else
			Events.Send(gameObject, m_FalseEvent, m_FalseTarget != null ? m_FalseTarget : gameObject);
	}
}

/*
 * For each gathered object, collects the Unique components on it and its children. It compares
 * their CompareValue against m_TestAgainst using the chosen Condition, can invert the result, and
 * sends the true or false event. This means one event is sent per object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UniqueMonitor : ObjectAction
{
	public List<Unique> m_TestAgainst = new List<Unique>();
	public string m_SendTrueEvent = "True";
	public string m_SendFalseEvent = "False";
	public GameObject m_SendTrueTarget;
	public GameObject m_SendFalseTarget;

	[Tooltip("<Input patterns> match <monitor patterns>")]
	public Condition m_Condition = Condition.AllMatchAll;
	public bool m_InverseCondition = false;

	bool TestEqual (Unique a_Unique1, Unique a_Unique2)
	{
		return a_Unique1.CompareValue == a_Unique2.CompareValue;
	}

	protected override void OnEachObjectAction (GameObject a_GameObject)
	{
		List<Unique> lUniques = new List<Unique>();
		// A null object leaves the list empty. All over an empty list is true and Any is false, so
		// for example AllMatchAll passes and OneMatchOne fails.
		if (a_GameObject)
			lUniques = a_GameObject.GetComponentsInChildren<Unique>().ToList();
		bool lEqual = false;
		switch (m_Condition)
		{
		case Condition.AllMatchAll:
			// For example, input values {2,2} against monitor values {2} pass, but against monitor
			// values {2,3} they fail, because each input must equal every monitor value.
			lEqual = lUniques.All(pIn => m_TestAgainst.All(pMon => TestEqual(pIn, pMon)));
			break;
		case Condition.AllMatchNone:
			lEqual = lUniques.All(pIn => m_TestAgainst.All(pMon => !TestEqual(pIn, pMon)));
			break;
		case Condition.AllMatchOne:
			lEqual = lUniques.All(pIn => m_TestAgainst.Any(pMon => TestEqual(pIn, pMon)));
			break;
		case Condition.OneMatchAll:
			lEqual = lUniques.Any(pIn => m_TestAgainst.All(pMon => TestEqual(pIn, pMon)));
			break;
		case Condition.OneMatchOne:
			lEqual = lUniques.Any(pIn => m_TestAgainst.Any(pMon => TestEqual(pIn, pMon)));
			break;
		case Condition.AllSelfMatchNA:
			// This mode ignores m_TestAgainst. First is reached only when the list is not empty,
			// because All never calls its test on an empty list.
			lEqual = lUniques.All(pIn => TestEqual(pIn, lUniques.First()));
			break;
		case Condition.NAMatchAllSelf:
			// This mode ignores the tested object, so every object gets the same result.
			lEqual = m_TestAgainst.All(pMon => TestEqual(pMon, m_TestAgainst.First()));
			break;
		}

		// This acts as an exclusive-or with the inversion flag: the true event is sent when
		// exactly one of lEqual and m_InverseCondition is true.
		if ((lEqual && !m_InverseCondition) || (!lEqual && m_InverseCondition))
		{
			Events.Send( gameObject, m_SendTrueEvent, m_SendTrueTarget ? m_SendTrueTarget : gameObject );
		}
		else
		{
			Events.Send( gameObject, m_SendFalseEvent, m_SendFalseTarget ? m_SendFalseTarget : gameObject );
		}
	}

	public enum Condition
	{
		AllMatchNone,
		AllMatchAll,
		AllMatchOne,
		OneMatchAll,
		OneMatchOne,
		AllSelfMatchNA,
		NAMatchAllSelf
	}
}

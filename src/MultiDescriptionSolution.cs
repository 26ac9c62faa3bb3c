/*
 * Awake picks one success option at random as the solution and passes it to the linked
 * MultiDescription. When triggered, the action checks whether every required value matches the
 * description's current value for that type. It then sends the match event or the different event,
 * each to its target or to this object if no target is set.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class SuccessMatch
{
    public DescriptionType m_Type;
    public int m_Value;
}
[Serializable]
public class MultiDescriptionSuccess
{
    public string m_Name = string.Empty;
    public List<SuccessMatch> m_State = new List<SuccessMatch>();
}
public class MultiDescriptionSolution : SingleAction
{
    public List<MultiDescriptionSuccess> m_SuccessOptions = new List<MultiDescriptionSuccess>();
    public string m_MatchEvent = "Match";
    public string m_DifferentEvent = "Different";
    public TextMesh m_SolutionText;
    public MultiDescription m_MultiDescription;
    public GameObject m_MatchTarget;
    public GameObject m_DifferentTarget;
    MultiDescriptionSuccess m_Solution;

    public bool IsSolved
    {
        get
        {
            // m_Solution must not be null here, which is why OnAction checks it first. TrueForAll
            // is true for an empty list, so a solution with no entries always counts as solved.
            return m_Solution.m_State.TrueForAll(s => m_MultiDescription.GetValue(s.m_Type) == s.m_Value);
        }
    }

    bool m_Debug = false;
    void Awake()
    {
        // A null pick is logged as an error; OnAction then logs and returns without sending any
        // event.
        m_Solution = m_SuccessOptions.PickRandom();
        if (m_Solution != null)
        {
            if (m_Debug)
            {
                Debug.Log("Monitor " + name + " picked solution : " + m_Solution.m_Name);
            }
        }
        else
        {
            Debug.LogError("Could not find solution for " + name, this);
        }
        if(m_MultiDescription == null)
        {
            Debug.LogWarning("MultiDescriptionMonitor has no multi descirption", this);
        }
        else if (m_Solution != null)
        {
            // Hands the chosen solution to the description, which needs a non-null description
            // and solution here.
            m_MultiDescription.UpdateSolution(m_Solution);
        }
    }
    public override void OnAction()
    {
        if(m_Solution == null)
        {
            Debug.LogError("Monitor has no solution state : " + name);
            return;
        }

        if ( IsSolved )
        {
            // When no match target is set, the event goes to this object instead.
            Events.Send(gameObject, m_MatchEvent, m_MatchTarget ? m_MatchTarget : gameObject);
        }
        else
        {
            Events.Send(gameObject, m_DifferentEvent, m_DifferentTarget ? m_DifferentTarget : gameObject);
        }
    }
}

/*
 * Shows one gauge per coal unit as a pair of effects, one weak and one fixed, tied to GameState's
 * Coal count. Restore marks the first Coal entries as weak. Each action fixes the first weak entry
 * and writes the remaining weak count back to Coal. Once none are weak, Update counts down
 * m_EventWait before sending m_OnFinished.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class MiningGauges : SingleAction
{
    public List<GameObject> m_WeakEffects = new List<GameObject>();
    public List<GameObject> m_FixedEffects = new List<GameObject>();
    public string m_OnFinished = string.Empty;
    public GameObject m_EventTarget; // GameObject that receives the finished event.

    public float m_EventWait;
    private float m_Time;
    private bool m_SendFinished;
    public bool m_DebugFinished;

    public void Restore()
    {
        for (int i = 0; i < m_WeakEffects.Count; ++i)
        {
            // For example, with three gauges and Coal at 2, entries 0 and 1 are weak and entry 2
            // is fixed.
            bool weak = i < DeepSingleton<GameState>.Instance.Coal;
            m_WeakEffects[i].SetActiveT(weak);
            // m_FixedEffects must have at least as many entries as m_WeakEffects, because both
            // lists share the same index.
            m_FixedEffects[i].SetActiveT(!weak);
        }
    }

    public int GetRemaining()
    {
        return m_WeakEffects.Count(o => o.activeSelfT() == true);
    }

    // React to an action.
    public override void OnAction()
    {
        base.OnAction();

        for (int i = 0; i < m_WeakEffects.Count; ++i)
        {
            if (m_WeakEffects[i].activeSelfT())
            {
                m_WeakEffects[i].SetActiveT(false);
                m_FixedEffects[i].SetActiveT(true);
                break;
            }
        }

        DeepSingleton<GameState>.Instance.Coal = GetRemaining();

        bool allOff = GetRemaining() == 0;
        if (allOff)
        {
            // Starts the countdown that Update runs down with game time; the event is sent once,
            // then the flag is cleared.
            m_Time = m_EventWait;
            m_SendFinished = true;
        }
    }

    protected override void Update()
    {
        base.Update();

        if (m_SendFinished)
        {
            m_Time -= GameTime.delta;
            if (m_Time <= 0)
            {
                Events.Send(gameObject, m_OnFinished, m_EventTarget ? m_EventTarget : gameObject);
                m_SendFinished = false;
            }
        }
    }
}

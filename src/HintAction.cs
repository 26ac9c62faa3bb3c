/*
 * Shows a target object after a delay when a show event arrives, and hides it at once on a hide
 * event, counting down with GameTime.delta in Update.
 */
using UnityEngine;

public class HintAction : BaseAction
{
    public bool m_OnStart = false;
    public GameObject m_Target = null;
    public float m_TimeToShow = 0f;

    public string m_OnShowEvent = "Show";
    public string m_OnHideEvent = "Hide";

    private bool m_Running = false;
    private float m_Time = 0f;

    private void Start()
    {
        if (m_Target == null)
            Debug.LogWarning("HintAction " + name + " has no target object");

        if (m_OnStart)
        {
            m_Running = true;
            m_Time = m_TimeToShow;
        }
    }

    public override void ReceiveEvent(string a_EventName, bool a_LocalEvent)
    {
        // Only events whose locality equals m_LocalEventsOnly count. With m_OnStart set, show
        // events are ignored and the countdown starts only from Start.
        if (a_EventName == m_OnShowEvent && a_LocalEvent == m_LocalEventsOnly && m_Target && !m_OnStart)
        {
            m_Running = true;
            m_Time = m_TimeToShow;
        }
        else if (a_EventName == m_OnHideEvent && a_LocalEvent == m_LocalEventsOnly && m_Target)
        {
            // Hiding also stops a pending countdown, so a hide that arrives before the delay ends
            // keeps the target hidden.
            m_Running = false;
            m_Target.SetActiveT(false);
        }
    }

    private void Update()
    {
        if (m_Running && m_Target)
        {
            m_Time -= GameTime.delta;

            // Strictly below zero, so with m_TimeToShow 0 the target appears on the first Update
            // with a positive delta.
            if (m_Time < 0)
            {
                m_Running = false;
                m_Target.SetActiveT(true);
            }
        }
    }
}

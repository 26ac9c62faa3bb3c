/*
 * Sends m_SendEvent to m_Target or to this object, either at once or, with m_FlushEvents, on the
 * next Update.
 */
using UnityEngine;

public class EventAction : SingleAction
{
    public GameObject m_Target;
    public bool m_FlushEvents;

    public string m_SendEvent = "Event";

    bool m_SendLater;

    public override void OnAction()
    {
        if (m_FlushEvents)
            m_SendLater = true;
        else
            Send();
    }

    protected override void Update()
    {
        base.Update();

        // The flag is cleared before sending, so several actions before one Update still give a
        // single send.
        if (m_SendLater)
        {
            m_SendLater = false;
            Send();
        }
    }

    void Send()
    {
        Events.Send(gameObject, m_SendEvent, m_Target != null ? m_Target : gameObject);
    }
}

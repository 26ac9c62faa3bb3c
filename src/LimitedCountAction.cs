/*
 * Sends m_Event to m_EventTarget at most m_ExecuteTimes times; later actions do nothing.
 */
using UnityEngine;

public class LimitedCountAction : SingleAction
{
    [SerializeField]
    private GameObject m_EventTarget;

    [SerializeField]
    [Tooltip("1 sends once, etc")]
    private int m_ExecuteTimes = 1;

    [SerializeField]
    private string m_Event = string.Empty;

    public override void OnAction()
    {
        // A zero or negative count never sends; with 2, only the first two actions send.
        if (m_ExecuteTimes > 0)
        {
            --m_ExecuteTimes;
            Events.Send(gameObject, m_Event, m_EventTarget);
        }
    }
}

/*
 * Gives Unity a public method taking one string, which sends the named event from this object to
 * m_Target, or to itself when no target is set.
 */
using UnityEngine;

public class UnityToEvent : MonoBehaviour
{
    [SerializeField] GameObject m_Target;

    public void SendEvent(string a_EventName)
    {
        Events.Send(gameObject, a_EventName, m_Target ? m_Target : gameObject);
    }
}

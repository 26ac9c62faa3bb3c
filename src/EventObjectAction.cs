/*
 * Sends m_SendEvent from this object to each non-null object passed in, with that object as
 * target.
 */
using UnityEngine;

public class EventObjectAction : ObjectAction
{
    public string m_SendEvent = string.Empty;

    protected override void OnEachObjectAction(GameObject a_GameObject)
    {
        if (a_GameObject)
        {
            Events.Send(this.gameObject, m_SendEvent, a_GameObject);
        }
    }
}

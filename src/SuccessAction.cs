/*
 * Turns success, failure and cancel events into a single OnAction call with the matching
 * UsedState, for subclasses to handle.
 */
using UnityEngine;

public class SuccessAction : BaseAction
{
    public string m_OnSuccessEvent  = "Success";
    public string m_OnFailureEvent  = "Failure";
    public string m_OnCancelEvent   = "Cancel";
    
    public override void ReceiveEvent(string a_EventName, bool a_LocalEvent)
    {
        // The checks run in order, so if one event name fits more than one field, success wins
        // over failure and failure wins over cancel. Each check needs the local flag to match.
        if (MatchEvent(m_OnSuccessEvent, a_EventName) && a_LocalEvent == m_LocalEventsOnly)
        {
            OnAction(UsedState.Success);
        }
        else if (MatchEvent(m_OnFailureEvent, a_EventName) && a_LocalEvent == m_LocalEventsOnly)
        {
            OnAction(UsedState.Failure);
        }
        else if (MatchEvent(m_OnCancelEvent, a_EventName) && a_LocalEvent == m_LocalEventsOnly)
        {
            OnAction(UsedState.Cancel);
        }
    }
    
    public virtual void OnAction(UsedState a_UsedState)
    {

    }
}

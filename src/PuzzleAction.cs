/*
 * Base for puzzles that need a Useable on the same object: Start caches the Useable and limits the
 * action to local events, and OnFinished sends the success or failure event from this component to
 * itself.
 */
using UnityEngine;

[RequireComponent(typeof(Useable))]
public class PuzzleAction : SingleAction
{
    protected Useable m_Useable;

    public string m_SuccessEvent = "Success";
    public string m_FailureEvent = "Failure";

    protected override void Start()
    {
        m_Useable = GetComponent<Useable>();
        m_LocalEventsOnly = true;
        base.Start();
    }

    protected virtual void OnFinished(bool a_Success)
    {
        Events.Send(this, a_Success ? m_SuccessEvent : m_FailureEvent, this);
    }
}

/*
 * Runs OnAction when an event matching m_OnEvent arrives with the expected local flag, or once on
 * the first Update when m_OnStart is set.
 */
using UnityEngine;

public class SingleAction : BaseAction
{
    [Tooltip("Multiple events can be comma separated.")]
    public string m_OnEvent = "Action";

    [Tooltip("Fires on first frame update so all actions have time to register.")]
    public bool m_OnStart;
    bool m_HasStarted = false;

    protected virtual void Start()
    {

    }

    public override void ReceiveEvent(string a_EventName, bool a_LocalEvent)
    {
        // The local flag must equal m_LocalEventsOnly exactly, so a local-only action ignores
        // events that are not local, and the reverse. The check is done through MatchEvent, which
        // per the tooltip can take several names separated by commas.
        if (MatchEvent(m_OnEvent, a_EventName) && a_LocalEvent == m_LocalEventsOnly)
		{
			OnAction();
        }
    }
    public virtual void OnAction()
    {
    }

    protected virtual void Update()
    {
        // This runs once, before the first start action, so queued events are flushed first.
        if (!m_HasStarted)
        {
            m_HasStarted = true;
            // Send all queued events. This could then be affected by pause setting, which is what we want.
            Events.Update();
            if(m_OnStart)
            {
                OnAction();
            }
        }
    }
}

/*
 * Loads a Micro scene by name on each action, shows it to the characters using this useable at
 * this position, and turns the end state into a success, failure or cancel event sent to this
 * object.
 */
using UnityEngine;

[RequireComponent(typeof(Useable))]
public class MicroAction : SingleAction
{
    private Useable m_Useable;
    private Micro m_Micro;

    // asset names
    public string m_SceneName = string.Empty;

    // events
    public string m_SuccessEvent = "Success";
    public string m_FailureEvent = "Failure";
    public string m_CancelEvent = "Cancel";

    protected override void Start()
    {
        if (m_SceneName == string.Empty)
            Debug.LogError("Micro scene should have a scene name.");

        m_Useable = GetComponent<Useable>();
        // Forces local-only events for this action, whatever the inspector says.
        m_LocalEventsOnly = true;
        base.Start();
    }

    public override void OnAction()
    {
        // OnLoaded and OnFinished are passed to the loader as callbacks.
        SceneSingleton<MicroLoader>.Instance.Load(m_SceneName, OnLoaded, OnFinished);
    }

    private void OnLoaded(Micro a_Micro)
    {
        m_Micro = a_Micro;
        // m_Useable is set in Start, so it must have run before a Micro loads.
        m_Micro.Show(m_Useable.Using, transform.position);
    }

    private void OnFinished(UsedState a_EndState)
    {
        // Any other end state sends no event.
        if (a_EndState == UsedState.Success)
        {
            Events.Send(this, m_SuccessEvent, this);
        }
        else if (a_EndState == UsedState.Failure)
        {
            Events.Send(this, m_FailureEvent, this);
        }
        else if (a_EndState == UsedState.Cancel)
        {
            Events.Send(this, m_CancelEvent, this);
        }
    }
}

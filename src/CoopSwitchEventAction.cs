/*
 * Sends one of two events when fired, chosen by whether the game is in cooperative multiplayer or
 * singleplayer. Each event goes to its own target, or to this object if none is set. Flushing
 * defers the send to the next Update.
 */
using UnityEngine;

public class CoopSwitchEventAction : SingleAction
{
    public string m_CoopEvent = "Action";
    public string m_SingleplayerEvent = "Action";

    public GameObject m_CoopTarget;
    public GameObject m_SingleplayerTarget;

    public bool m_FlushEvents;

    /// <summary>
    /// Set by a flushed firing and cleared when the deferred send runs, so several flushed firings
    /// before one Update send only once.
    /// </summary>
    private bool m_SendLater;

    public override void OnAction()
    {
        if (this.m_FlushEvents)
        {
            // send on next tick
            this.m_SendLater = true;
        }
        else
        {
            this.Send();
        }
    }

    override protected void Update()
    {
        base.Update();

        if (this.m_SendLater)
        {
            this.m_SendLater = false;
            this.Send();
        }
    }

    void Send()
    {
        if (DeepSingleton<GameState>.Instance.CoopType == CoopType.Multiplayer)
        {
            if (this.m_CoopEvent != string.Empty)
            {
                Events.Send(this.gameObject, this.m_CoopEvent, this.m_CoopTarget != null ? this.m_CoopTarget : this.gameObject);
            }
        }
        else if (DeepSingleton<GameState>.Instance.CoopType == CoopType.Singleplayer)
        {
            // An empty event name sends nothing in that mode.
            if (this.m_SingleplayerEvent != string.Empty)
            {
                Events.Send(this.gameObject, this.m_SingleplayerEvent, this.m_SingleplayerTarget != null ? this.m_SingleplayerTarget : this.gameObject);
            }
        }
        else
        {
            // Any other mode only logs a warning.
            Debug.LogWarning("GameState CoopType is invalid for CoopSwitchEventAction " + this.name, this.gameObject);
        }
    }
}

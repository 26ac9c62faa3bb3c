/*
 * Sends m_SendEvent to m_EventTarget, or to this object, only when the game state's region equals
 * m_MatchPersist.
 */
using UnityEngine;

public class OnPersistAction : SingleAction
{
    public GameRegion m_MatchPersist;
    public GameObject m_EventTarget;

    public string m_SendEvent = "Action";

    public override void OnAction()
    {
        if (DeepSingleton<GameState>.Instance.GameRegion == m_MatchPersist)
            Events.Send(gameObject, m_SendEvent, m_EventTarget ? m_EventTarget : gameObject);
    }
}

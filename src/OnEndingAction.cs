/*
 * Sends m_SendEvent to m_EventTarget, or to this object, only when the game state's ending equals
 * m_MatchEnding.
 */
using UnityEngine;

public class OnEndingAction : SingleAction
{
    public GameEndingEnum m_MatchEnding;
    public GameObject m_EventTarget;

    public string m_SendEvent = "Action";

    public override void OnAction()
    {
        if (DeepSingleton<GameState>.Instance.GameEnding == m_MatchEnding)
            Events.Send(gameObject, m_SendEvent, m_EventTarget ? m_EventTarget : gameObject);
    }
}

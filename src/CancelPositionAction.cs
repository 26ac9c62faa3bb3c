/*
 * Cancels the assigned position action when fired, and does nothing if none is assigned.
 */
using UnityEngine;

public class CancelPositionAction : SingleAction
{
    public PositionAction m_PositionAction;

    public override void OnAction()
    {
        base.OnAction();

        if (m_PositionAction)
        {
            m_PositionAction.Cancel();
        }
    }
}

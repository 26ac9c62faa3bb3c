/*
 * Sets whether the assigned Micro allows cancelling, using the serialized m_SetEnabled flag.
 */
using UnityEngine;

public class EnableConfirmCancelAction : SingleAction
{
    [SerializeField]
    private Micro m_Micro;
    [SerializeField]
    private bool m_SetEnabled;

    public override void OnAction()
    {
        base.OnAction();

        m_Micro.AllowCancel = m_SetEnabled;
    }
}

/*
 * Removes the outline from the configured object when the action fires.
 */
using UnityEngine;

public class RemoveOutlineAction : SingleAction
{
    [SerializeField]
    private MicroObject m_Object;

    public override void OnAction()
    {
        base.OnAction();
        m_Object.RemoveOutline();
    }
}

/*
 * Unsnaps the target snap point at its own current position; without a target nothing happens.
 */
using UnityEngine;

public class UnsnapAction : SingleAction
{
    public SnapPoint m_Target = null;

    public override void OnAction()
    {
        if (m_Target)
        {
            m_Target.Unsnap(m_Target.transform.position);
        }
    }
}

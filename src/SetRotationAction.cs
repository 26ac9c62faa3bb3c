/*
 * Sets the target transform's Euler angles to a fixed value when the action fires, in local or
 * world space depending on m_Local.
 */
using UnityEngine;

public class SetRotationAction : SingleAction
{
    [SerializeField]
    private Transform m_Target;

    [SerializeField]
    private Vector3 m_Rotation = Vector3.zero;

    [SerializeField]
    private bool m_Local = true;

    public override void OnAction()
    {
        base.OnAction();
        if (m_Local)
        {
            m_Target.localEulerAngles = m_Rotation;
        }
        else
        {
            m_Target.eulerAngles = m_Rotation;
        }
    }
}

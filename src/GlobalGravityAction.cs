/*
 * Sets both 2D and 3D world gravity to m_Gravity; for 3D the z component becomes zero.
 */
using UnityEngine;

public class GlobalGravityAction : SingleAction
{
    [SerializeField]
    private Vector2 m_Gravity = Vector2.zero;

    public override void OnAction()
    {
        base.OnAction();

        Physics2D.gravity = m_Gravity;
        Physics.gravity = m_Gravity;
    }
}

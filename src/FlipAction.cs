/*
 * Mirrors a transform on its x scale with chance m_Chance; with no target it uses this transform.
 */
using UnityEngine;

public class FlipAction : SingleAction
{
    public Transform m_Target;
    public float m_Chance = 1f;

    public override void OnAction()
    {
        Transform trans = m_Target ? m_Target : transform;

        if (Dice.Value(true) <= m_Chance)
            trans.localScale = new Vector3(-trans.localScale.x, trans.localScale.y, trans.localScale.z);
    }
}

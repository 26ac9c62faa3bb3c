/*
 * Sets the gravity scale of each given object's Rigidbody2D and skips objects that have none.
 */
using UnityEngine;

public class GravityAction : ObjectAction
{
    public float m_GravityScale;

    protected override void OnEachObjectAction(GameObject a_GameObject)
    {
        Rigidbody2D rigidbody = a_GameObject.GetComponent<Rigidbody2D>();
        if (rigidbody)
            rigidbody.gravityScale = m_GravityScale;
    }
}

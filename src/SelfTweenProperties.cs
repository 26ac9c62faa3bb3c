/*
 * Tween settings that carry their own start and end vectors and values along with a flags action,
 * which by default combines Move, FadeSelf and FadeChild.
 */
using System;
using UnityEngine;

[Serializable]
public class SelfTweenProperties : TargetedTweenProperties
{
    public float m_InitialValue;
    public float m_TargetValue;
    public TweenAction m_Action = TweenAction.Move | TweenAction.FadeSelf | TweenAction.FadeChild;
    public Vector3 m_InitialVector = Vector3.zero;
    public Vector3 m_TargetVector = Vector3.zero;

  public override void Tween(GameObject a_Object, Action a_Callback = null)
  {
    // Forwards this object's stored action, vectors and values to the base Tween overload.
    this.Tween(a_Object, this.m_Action, a_Callback, null, this.m_TargetVector, this.m_TargetValue, null, this.m_InitialVector, this.m_InitialValue);
  }

  public override void OnDrawGizmos(GameObject a_Object)
  {
      Gizmos.color = Color.blue;
      // Both vectors are drawn as offsets from the object's position.
      Gizmos.DrawLine(a_Object.transform.position, a_Object.transform.position + this.m_InitialVector);
      Gizmos.DrawLine(a_Object.transform.position, a_Object.transform.position + this.m_TargetVector);
  }
}

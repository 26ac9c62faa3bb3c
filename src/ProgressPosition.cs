/*
 * Places the target at this position plus m_Direction × value, so the direction's length is the
 * full travel.
 */
using UnityEngine;

public class ProgressPosition : IProgressBar
{
  public Transform m_Target;
  public Vector2 m_Direction = Vector2.zero;

  protected override void OnSetValue(float a_Value)
  {
      if (!this.m_Target)
          return;
      this.m_Target.position = this.transform.position + (Vector3) this.m_Direction * a_Value;
  }

  private void OnDrawGizmos()
  {
    Gizmos.color = Color.yellow;
    Gizmos.DrawLine(this.transform.position, this.transform.position + (Vector3) this.m_Direction);
  }
}

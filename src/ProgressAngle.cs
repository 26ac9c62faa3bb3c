/*
 * Rotates a target linearly from m_Start to m_End; with 0 and 90, a value of 0.5 gives 45.
 */
using UnityEngine;

public class ProgressAngle : IProgressBar
{
  public float m_Start;
  public float m_End;
  [Tooltip("Uses self if null.")]
  public Transform m_Target;
  public bool m_LocalAngle;

  protected override void Awake()
  {
      // The target is set before base.Awake so the base setup already has it.
      if (this.m_Target == null)
          this.m_Target = this.transform;
      base.Awake();
  }

  protected override void OnSetValue(float a_Value)
  {
      if (!this.m_Target)
          return;
      this.m_Target.SetAngle(this.m_Start + (this.m_End - this.m_Start) * a_Value, this.m_LocalAngle);
  }

  private void OnDrawGizmos()
  {
      Gizmos.color = Color.green;
      // Green shows the start direction and red shows the end.
      Gizmos.DrawLine(this.transform.position, this.transform.position + (Vector3) Helpers.Vector2FromAngle(this.m_Start));
      Gizmos.color = Color.red;
      Gizmos.DrawLine(this.transform.position, this.transform.position + (Vector3) Helpers.Vector2FromAngle(this.m_End));
  }
}

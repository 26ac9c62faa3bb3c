/*
 * Sets the rope length by lerping across m_Range; for example, a value of 0.5 over 0–1 gives 0.5.
 */
using UnityEngine;

public class ProgressRope : IProgressBar
{
  public PhysicsRope m_Rope;
  public Vector2 m_Range = new Vector2(0.0f, 1f);

  protected override void OnSetValue(float a_Value)
  {
    if (!this.m_Rope)
      return;
    this.m_Rope.Length = Mathf.Lerp(this.m_Range.x, this.m_Range.y, a_Value);
  }

  private void OnDrawGizmos()
  {
    if (!this.m_Rope)
      return;
    Gizmos.color = Color.yellow;
    // Drawn downward from the rope, spanning both range ends.
    Gizmos.DrawLine(this.m_Rope.transform.position + Vector3.down * this.m_Range.x, this.m_Rope.transform.position + Vector3.down * this.m_Range.y);
  }
}

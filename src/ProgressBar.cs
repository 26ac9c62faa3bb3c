using UnityEngine;

public class ProgressBar : IProgressBar
{
  private Vector3 m_InitialScale = Vector3.zero;

  protected override void OnSetValue(float a_Value)
  {
      // Scales x only, from the scale captured in Awake.
      this.transform.localScale = Vector3.Scale(this.m_InitialScale, new Vector3(a_Value, 1f, 1f));
  }

  protected override void Awake()
  {
    // Captured before base.Awake applies the start value.
    this.m_InitialScale = this.transform.localScale;
    base.Awake();
  }
}

using UnityEngine;

public class ProgressBar : IProgressBar
{
  private Vector3 m_InitialScale = Vector3.zero;

  protected override void OnSetValue(float a_Value)
  {
      // Scales x only, from the scale captured in Awake; value 0 collapses it.
      this.transform.localScale = Vector3.Scale(this.m_InitialScale, new Vector3(a_Value, 1f, 1f));
  }

  protected override void Awake()
  {
    base.Awake();
    // Runs after base.Awake, so any value set there scales from zero.
    this.m_InitialScale = this.transform.localScale;
  }
}

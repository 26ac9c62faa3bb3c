/*
 * Drives an InkRenderer's percent from the progress value.
 */
using UnityEngine;

[RequireComponent(typeof (InkRenderer))]
public class ProgressInk : IProgressBar
{
  protected override void Awake()
  {
    base.Awake();
    InkRenderer inkRenderer = this.GetComponent<InkRenderer>();
    if (!inkRenderer)
      return;
    // Both stored values are synced to the renderer's percent after the base setup.
    this.m_Value = inkRenderer.m_Percent;
    this.m_InternalValue = inkRenderer.m_Percent;
  }

  protected override void OnSetValue(float a_Value)
  {
    InkRenderer inkRenderer = this.GetComponent<InkRenderer>();
    if (!inkRenderer)
      return;
    inkRenderer.m_Percent = a_Value;
  }
}

using UnityEngine;

[RequireComponent(typeof (InkRenderer))]
public class ProgressInk : IProgressBar
{
  protected override void Awake()
  {
    base.Awake();
    InkRenderer component = this.GetComponent<InkRenderer>();
    if (!(bool) ((Object) component))
      return;
    // Starts from the renderer's current percent so the first update does not jump.
    this.m_Value = component.m_Percent;
    this.m_InternalValue = component.m_Percent;
  }

  protected override void OnSetValue(float a_Value)
  {
    InkRenderer component = this.GetComponent<InkRenderer>();
    if (!(bool) ((Object) component))
      return;
    component.m_Percent = a_Value;
  }
}

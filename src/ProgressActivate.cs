/*
 * Fills by switching children on in order: child i is active when i / (count − 1) is below the
 * value.
 */
using UnityEngine;

public class ProgressActivate : IProgressBar
{
  private void Start()
  {
      this.SetValue(0.0f, false);
  }

  protected override void OnSetValue(float a_Value)
  {
      for (int index = 0; index < this.transform.childCount; ++index)
          this.transform.GetChild(index).gameObject.SetActiveT((double)index / Mathf.Max(1f, this.transform.childCount - 1f) < a_Value);
  }
}

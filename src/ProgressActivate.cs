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
          this.transform.GetChild(index).gameObject.SetActiveT((double)(float)index / (double)Mathf.Max(1f, (float)this.transform.childCount - 1f) < (double)a_Value);
  }
}

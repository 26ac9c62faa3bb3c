using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PointerGraphicPair
{
  public Identity m_Identity;
  public List<GameObject> m_Show = new List<GameObject>();
  public int m_DepthOffset;
}

public class PointerGraphic : MonoBehaviour
{
  public bool IsHoverAnim
  {
    set
    {
      if (!(bool) ((UnityEngine.Object) this.m_Animator) || !this.m_Animator.gameObject.activeSelf || !((UnityEngine.Object) this.m_Animator.runtimeAnimatorController != (UnityEngine.Object) null))
        return;
      this.m_Animator.SetBool("IsHover", value);
    }
  }

  public Animator m_Animator;
  public List<PointerGraphicPair> m_PointerGraphics = new List<PointerGraphicPair>();

  public void Setup(Identity a_Identity)
  {
      using (List<PointerGraphicPair>.Enumerator enumerator = this.m_PointerGraphics.GetEnumerator())
      {
          while (enumerator.MoveNext())
          {
              PointerGraphicPair curGraphic = enumerator.Current;
              // Each pair shows its objects only for a matching identity, so every object ends up
              // shown or hidden.
              curGraphic.m_Show.ForEach((Action<GameObject>)(g => g.SetActiveT(Helpers.Match(a_Identity, curGraphic.m_Identity))));
          }
      }
      SpriteRenderer[] componentsInChildren = this.GetComponentsInChildren<SpriteRenderer>();
      PointerGraphicPair pointerGraphicPair = this.m_PointerGraphics.Find((Predicate<PointerGraphicPair>)(p => Helpers.Match(p.m_Identity, a_Identity)));
      if (pointerGraphicPair != null)
      {
          int depthOffset = pointerGraphicPair.m_DepthOffset;
          // The offset is added, not set, so each Setup call stacks on the current sorting orders.
          foreach (SpriteRenderer spriteRenderer in componentsInChildren)
              spriteRenderer.sortingOrder += depthOffset;
      }
      this.IsHoverAnim = false;
  }
}

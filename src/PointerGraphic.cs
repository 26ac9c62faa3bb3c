/*
 * Visual prefab for a single pointer icon. Pointer instantiates it and calls Setup with the owning
 * character's identity. Setup shows only the parts meant for that identity and shifts sprite
 * sorting by that identity's depth offset. IsHoverAnim drives the animator's IsHover flag.
 */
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
      // Ignored when the animator is missing or inactive, or has no controller.
      if (!this.m_Animator || !this.m_Animator.gameObject.activeSelf || this.m_Animator.runtimeAnimatorController == null)
        return;
      this.m_Animator.SetBool("IsHover", value);
    }
  }

  public Animator m_Animator;
  public List<PointerGraphicPair> m_PointerGraphics = new List<PointerGraphicPair>();

  public void Setup(Identity a_Identity)
  {
      foreach (PointerGraphicPair curGraphic in this.m_PointerGraphics)
      {
          // Each pair's objects are shown only when the identity matches. An object listed in
          // several pairs ends with the state set by the last of them.
          curGraphic.m_Show.ForEach(g => g.SetActiveT(Helpers.Match(a_Identity, curGraphic.m_Identity)));
      }
      // Collected after the activation pass; by default GetComponentsInChildren skips inactive
      // objects, so only shown renderers are offset.
      SpriteRenderer[] renderers = this.GetComponentsInChildren<SpriteRenderer>();
      // Only the first matching pair's offset is added.
      PointerGraphicPair matchingPair = this.m_PointerGraphics.Find(p => Helpers.Match(p.m_Identity, a_Identity));
      if (matchingPair != null)
      {
          int depthOffset = matchingPair.m_DepthOffset;
          foreach (SpriteRenderer spriteRenderer in renderers)
              spriteRenderer.sortingOrder += depthOffset;
      }
      this.IsHoverAnim = false;
  }
}

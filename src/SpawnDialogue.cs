/*
 * On Awake, creates a dialogue from a prefab as a child at local m_Centre, sizes its BoxCollider2D
 * to m_Size, and points every listed Anchor at it. The gizmo draws the same box.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpawnDialogue : MonoBehaviour
{
    public DialogueArrangement m_DialoguePrefab;
    [HideInInspector]
    public DialogueArrangement m_Dialogue;
    public Vector2 m_Centre = Vector2.zero;
    public Vector2 m_Size = Vector2.one;
    public List<Anchor> m_Anchors = new List<Anchor>();

  private void Awake()
  {
      if (this.m_DialoguePrefab)
      {
          this.m_Dialogue = UnityEngine.Object.Instantiate<DialogueArrangement>(this.m_DialoguePrefab);
          this.m_Dialogue.transform.parent = this.transform;
          this.m_Dialogue.transform.localPosition = this.m_Centre;
          // The prefab must carry a BoxCollider2D.
          this.m_Dialogue.GetComponent<BoxCollider2D>().size = this.m_Size;
          this.m_Anchors.ForEach(a => a.m_Target = this.m_Dialogue.gameObject);
      }
      else
          Debug.LogWarning("Spawn Dialogue had no prefab template.");
  }

  private void OnDrawGizmos()
  {
    Gizmos.color = Color.white;
    // The centre is added to the world position without the transform's rotation or scale.
    Gizmos.DrawWireCube(this.m_Centre.ToVector3() + this.transform.position, this.m_Size.ToVector3());
  }
}

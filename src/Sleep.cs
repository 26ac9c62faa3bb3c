/*
 * Adds inspector fields for sheep and sign parents, left and right arrangements and colliders, and
 * a sorted event name to SingleAction.
 */
using UnityEngine;

public class Sleep : SingleAction
{
    public Transform        m_SheepParent;
    public Transform        m_SignParent;
    public ListArrangement  m_LeftArrangement;
    public Collider2D       m_LeftCollider;
    public ListArrangement  m_RightArrangement;
    public Collider2D       m_RightCollider;
    public string           m_SortedEvent = "Sorted";
}

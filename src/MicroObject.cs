/*
 * Base behaviour for objects in the micro view that pointers can hover over, grab and release. A
 * pointer calls OnPointerEnter and OnPointerLeave, then OnPointerDown and OnPointerUp. These keep
 * two lists, one of hovering and one of holding pointers, play the matching sound, toggle the
 * pointer's hover animation and send the configured event. Subclasses override the drag and
 * pointer hooks and call back into these. The held list drives IsHeld, CanPointerInteract and an
 * optional rotation lock that needs two pointers. Update widens the outline as a visible micro
 * pointer comes near, and ClearPointer detaches every tracked pointer when the object is disabled
 * or destroyed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MicroObject : MonoBehaviour, IPointerTarget
{
    [TooltipAttribute("Collider must be on MicroSelection layer.")]
    public bool m_Selectable = true;                    // This object can be selected.
    public Identity m_SelectableBy = Identity.All;      // This object can be selected by a certain identity.
    public PointerIcon m_HoverIcon = PointerIcon.Hover; // Hover icon for the mouse.

    public SoundProperties m_SoundOnEnter;
    public SoundProperties m_SoundOnLeave;
    public SoundProperties m_SoundOnPrimary;
    public SoundProperties m_SoundOnRelease;

    public string m_EventOnEnter = string.Empty;        // Events to be sent when the pointer state changes.
    public string m_EventOnLeave = string.Empty;
    public string m_EventOnPrimary = string.Empty;
    public string m_EventOnRelease = string.Empty;

    /// <summary>
    /// A value of -1 means no limit. Any other value is checked by CanPointerInteract, so 0 blocks
    /// every pointer that is not already holding.
    /// </summary>
    public int m_MaximumPointers = -1;                  // Maximum number of pointers allowed.
    public bool m_UseColliderAsSelection;               // Create the selection from the object's collider.
    /// <summary>
    /// Rotation is frozen in Awake, unfrozen by OnPointerDown once two pointers hold, and frozen
    /// again by OnPointerUp when fewer than two remain.
    /// </summary>
    public bool m_OnlyRotateWithTwoPointers;            // Only allows the object to rotate if 2 pointers are holding it.

    private Outline m_Outline;
    private List<Pointer> m_HeldPointers = new List<Pointer>();     // All the pointers holding this object.
    private List<Pointer> m_HoverPointers = new List<Pointer>();    // Pointers that are hovering over the object.

    private float m_OutlineShowDistance = 1.0f;     // How far away the outline starts becoming visible.
    private float m_OutlineDistanceWidth = 0.04f;   // Width of the outline from distance.
    private float m_OutlinePointerWidth = 0.05f;    // Width of the outline from pointer focused only.

    public bool Selected { get; set; }

    // IPointerTarget
    public PointerIcon GetPointerIcon()
    {
        return m_HoverIcon;
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }

    public virtual bool OnPointerHover(Pointer a_Pointer, IController a_Controller)
    {
        return false;
    }

    public virtual bool OnPointerDrag(Pointer a_Pointer, IController a_Controller)
    {
        return false;
    }

    public bool IsHeld { get { return m_HeldPointers.Count > 0; } }
    protected List<Pointer> HeldPointers { get { return m_HeldPointers; } }

    /// <summary>
    /// The selection child is built here, before Start. The rotation lock only takes effect when a
    /// Rigidbody2D is on this object.
    /// </summary>
    protected virtual void Awake()
    {
        if (m_UseColliderAsSelection)
        {
            CreateSelectionFromCollider();
        }

        Rigidbody2D selfBody = GetComponent<Rigidbody2D>();
        if (m_OnlyRotateWithTwoPointers && selfBody)
        {
            selfBody.constraints = RigidbodyConstraints2D.FreezeRotation;
        }
    }

    protected virtual void Start()
    {
        m_Outline = GetComponent<Outline>();
        Helpers.SetMicroRenderProperties(gameObject);
    }

    // Pointer enters the object.
    public virtual void OnPointerEnter(Pointer a_Pointer)
    {
        // Each pointer is recorded once, so the enter sound plays only on its first entry. The
        // hover flag and the enter event below are still applied on every call.
        if (!m_HoverPointers.Contains(a_Pointer))
        {
            m_HoverPointers.Add(a_Pointer);

            if (m_SoundOnEnter)
            {
                m_SoundOnEnter.Play(transform.position, SoundOrigin.Micro);
            }
        }

        a_Pointer.IsHoverAnim = true;
        Events.Send(this, m_EventOnEnter, this);
    }

    // Point leaves the object.
    public virtual void OnPointerLeave(Pointer a_Pointer)
    {
        // The leave sound plays even for a pointer that was never in the hover list; removing a
        // pointer that is not in the list changes nothing.
        if (m_SoundOnLeave)
        {
            m_SoundOnLeave.Play(transform.position, SoundOrigin.Micro);
        }

        m_HoverPointers.Remove(a_Pointer);
        a_Pointer.IsHoverAnim = false;
        Events.Send(this, m_EventOnLeave, this);
    }

    // Primary button is pressed.
    public virtual void OnPointerDown(Pointer a_Pointer)
    {
        if (!m_HeldPointers.Contains(a_Pointer))
        {
            m_HeldPointers.Add(a_Pointer);

            if (m_SoundOnPrimary)
            {
                m_SoundOnPrimary.Play(transform.position, SoundOrigin.Micro);
            }
        }

        Rigidbody2D selfBody = GetComponent<Rigidbody2D>();
        // Setting constraints to None clears every constraint on the body, not only the rotation
        // freeze set in Awake.
        if (m_OnlyRotateWithTwoPointers && selfBody && m_HeldPointers.Count >= 2)
        {
            selfBody.constraints = RigidbodyConstraints2D.None;
        }

        // The hover animation stays off while the pointer holds the object. OnPointerUp turns it
        // back on only if the pointer is still in the hover list.
        a_Pointer.IsHoverAnim = false;
        Events.Send(this, m_EventOnPrimary, this);
    }

    // Primary button is released.
    public virtual void OnPointerUp(Pointer a_Pointer)
    {
        m_HeldPointers.Remove(a_Pointer);
        if (m_HoverPointers.Contains(a_Pointer))
        {
            a_Pointer.IsHoverAnim = true;
        }

        if (m_SoundOnRelease)
        {
            m_SoundOnRelease.Play(transform.position, SoundOrigin.Micro);
        }

        Rigidbody2D selfBody = GetComponent<Rigidbody2D>();
        if (m_OnlyRotateWithTwoPointers && selfBody && m_HeldPointers.Count < 2)
        {
            selfBody.constraints = RigidbodyConstraints2D.FreezeRotation;
        }

        Events.Send(this, m_EventOnRelease, this);
    }

    // Can the object be interacted with by a specific pointer.
    public bool CanPointerInteract(Pointer a_Pointer)
    {
        // For example, with a maximum of 2 and two pointers already holding, a third pointer gets
        // false, while either of the two holders still gets true.
        if (m_MaximumPointers == -1 || m_HeldPointers.Contains(a_Pointer) || m_HeldPointers.Count < m_MaximumPointers)
        {
            return true;
        }

        return false;
    }

    protected virtual void OnDisable()
    {
        // Pointers are released and the outline width is zeroed here, because Update no longer
        // runs on a disabled behaviour and would not hide the outline.
        ClearPointer();

        if (m_Outline)
        {
            m_Outline.SetWidth(0.0f);
        }
    }

    protected virtual void OnDestroy()
    {
        ClearPointer();
    }

    public void ClearPointer()
    {
        // The loop walks from the end, so it stays valid if SetTarget removes the pointer from
        // this list. The Unity bool check skips destroyed pointers. Both lists are cleared
        // afterwards whatever SetTarget did.
        for (int i = (m_HoverPointers.Count - 1); i >= 0; --i)
        {
            if (m_HoverPointers[i])
            {
                m_HoverPointers[i].SetTarget(null, true);
            }
        }

        m_HoverPointers.Clear();

        for (int i = (m_HeldPointers.Count - 1); i >= 0; --i)
        {
            if (m_HeldPointers[i])
            {
                m_HeldPointers[i].SetTarget(null, true);
            }
        }

        m_HeldPointers.Clear();
    }

    private void CreateSelectionFromCollider()
    {
        // This builds a trigger-only copy of the object's shape on a child object on the
        // MicroSelection layer.
        if (GetComponent<Collider2D>())
        {
            GameObject selection = new GameObject("Selection");
            selection.transform.SetParent(transform, false);
            selection.layer = LayerMask.NameToLayer("MicroSelection");

            // The collider type is chosen in this order: polygon, then box, then circle. Any other
            // Collider2D type leaves the child without a collider.
            PolygonCollider2D polygonCollider = GetComponent<PolygonCollider2D>();
            if (polygonCollider)
            {
                Helpers.AddComponent<PolygonCollider2D>(selection, polygonCollider).isTrigger = true;
            }
            else
            {
                BoxCollider2D boxCollider = GetComponent<BoxCollider2D>();
                if (boxCollider)
                {
                    Helpers.AddComponent<BoxCollider2D>(selection, boxCollider).isTrigger = true;
                }
                else
                {
                    CircleCollider2D circleCollider = GetComponent<CircleCollider2D>();
                    if (circleCollider)
                    {
                        Helpers.AddComponent<CircleCollider2D>(selection, circleCollider).isTrigger = true;
                    }
                }
            }
        }
        else
        {
            Debug.LogWarning("MicroObject " + name + " cannot create selection because no Collider2D could be found.");
        }
    }

    protected virtual void Update()
    {
        if (m_Outline)
        {
            // The candidates are the pointers of all characters in the level, kept only if they
            // are visible and inside the micro view.
            List<Pointer> pointers = MonoSingleton<Level>.Instance.GetCharacters(Identity.All).Select(c => c.m_Pointer).Where(p => p.Visible && p.InMicro).ToList();
            if (pointers.Count > 0)
            {
                float closestDistance = pointers.Min(p => Vector2.Distance(p.transform.position, m_Outline.Center));
                // For example, a pointer 0.25 from the outline centre gives a curve of 1 - 0.25 =
                // 0.75. Any pointer at 1.0 or farther gives 0.
                float distanceCurve = 1.0f - Mathf.Clamp01(closestDistance / m_OutlineShowDistance);

                bool mouseFocus = (m_HoverPointers.Count > 0 || m_HeldPointers.Count > 0);
                // Continuing the example, the distance width is lerp(0, 0.04, 0.75) = 0.03. If a
                // pointer is hovering or holding, the larger 0.05 is used, and that applies even
                // when no pointer is close.
                m_Outline.SetWidth(Mathf.Max(Mathf.Lerp(0.0f, m_OutlineDistanceWidth, distanceCurve), mouseFocus ? m_OutlinePointerWidth : 0.0f));
            }
            else
            {
                m_Outline.SetWidth(0.0f);
            }
        }
    }

    public void RemoveOutline()
    {
        // Once m_Outline is null, Update and OnDisable stop touching the outline.
        if (m_Outline)
        {
            m_Outline.Remove();
            m_Outline = null;
        }
    }
}

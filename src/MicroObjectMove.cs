/*
 * Lets a pointer drag a Rigidbody2D object through the pointer's spring joint. OnPointerDown
 * connects the joint to the body at the pointer's position and raises drag. OnPointerUp
 * disconnects it and restores the drag cached in Awake. OnPointerDrag keeps the joint lengths
 * matched for two hands and keeps each pointer near its anchor. While the object is held,
 * FixedUpdate unsnaps a non-permanent SnapPoint once a pointer pulls far enough away. When
 * m_ControlSnapPoints is on, it also lets this object's snap points test for new snaps.
 */
using System;
using System.Linq;
using UnityEngine;

public class MicroObjectMove : MicroObject
{
    /// <summary>
    /// This is the blend factor for the restraint in OnPointerDrag. At 0 the pointer lands exactly
    /// on the clamped point; at 1 it stays where it is.
    /// </summary>
    private static float m_PointerRestrainSmooth;
    private static float m_MaxPointerDistance = 0.02f;
    private static float m_HeldDrag = 5.0f;

    [TooltipAttribute("Only update these snap points while being moved.")]
    public bool m_ControlSnapPoints;                    // Unsnap and snap only snap points on this object.

    [TooltipAttribute("If we can manipulate with two hands this should be on.")]
    public bool m_ConstrainHand = true;

    public bool m_ClearPointerOnSnap;

    /// <summary>
    /// Drag read in Awake, restored by OnPointerUp after m_HeldDrag was applied on grab.
    /// </summary>
    private float m_CachedDrag;

    protected override void Awake()
    {
        base.Awake();

        if (GetComponent<Rigidbody2D>())
        {
            m_CachedDrag = GetComponent<Rigidbody2D>().drag;
        }

        if (!m_ConstrainHand && m_MaximumPointers > 1)
        {
            Debug.LogWarning("MicroObjectMove should constrain hands if more than 2 pointers are allowed.", gameObject);
        }
    }

    public override bool OnPointerDrag(Pointer a_Pointer, IController a_Controller)
    {
        bool moved = base.OnPointerDrag(a_Pointer, a_Controller);

        // Only if holding with two pointers should we keep the constrained anchors parallel to avoid talisman problems.
        if (HeldPointers.Count >= 2)
        {
            Vector2 anchorDif = HeldPointers[0].JointAnchor - HeldPointers[1].JointAnchor;
            Vector2 posDif = HeldPointers[0].transform.position - HeldPointers[1].transform.position;
            // For example, pointers 1.0 apart with anchors 0.6 apart give each joint a distance of
            // (1.0 - 0.6) / 2 = 0.2.
            float newDist = (posDif.magnitude - anchorDif.magnitude) / 2.0f;

            HeldPointers[0].Joint.distance = newDist;
            HeldPointers[1].Joint.distance = newDist;
        }
        else
        {
            // With a single holder, the pointer goes back to its own configured joint distance.
            a_Pointer.Joint.distance = a_Pointer.m_JointDistance;
        }

        // Restrain joint pointer to a maximum distance from its anchor.
        Vector2 localDif = (Vector2)a_Pointer.transform.position - a_Pointer.JointAnchor;
        // For example, a pointer 0.05 from its anchor exceeds the 0.02 limit. It is pulled back
        // toward the point 0.02 from the anchor along the same direction.
        if (m_ConstrainHand && localDif.magnitude > m_MaxPointerDistance)
        {
            localDif.Normalize();

            Vector2 startPos = a_Pointer.JointAnchor + localDif * (m_MaxPointerDistance);
            a_Pointer.transform.position = Vector2.Lerp(startPos, a_Pointer.transform.position, m_PointerRestrainSmooth);
        }

        // This returns the base result, which for MicroObject is false.
        return moved;
    }

    public override void OnPointerDown(Pointer a_Pointer)
    {
        // Set the springjoint's body.
        Rigidbody2D body = GetComponent<Rigidbody2D>();
        if (body)
        {
            a_Pointer.Joint.connectedBody = body;
            // The anchor is the grab position. FixedUpdate measures the unsnap distance from this
            // anchor.
            a_Pointer.JointAnchor = a_Pointer.transform.position;
            body.drag = m_HeldDrag;
        }

        base.OnPointerDown(a_Pointer);
    }

    public override void OnPointerUp(Pointer a_Pointer)
    {
        Rigidbody2D body = GetComponent<Rigidbody2D>();
        if (body)
        {
            a_Pointer.Joint.connectedBody = null;
            body.drag = m_CachedDrag;
        }

        base.OnPointerUp(a_Pointer);
    }

    private void FixedUpdate()
    {
        // Only allow snap check to performed from one pointer since it will unsnap the object while an arm is still holding it.
        if (IsHeld)
        {
            // Only one pointer may unsnap per physics step; the break stops the loop after the
            // first unsnap.
            foreach (Pointer pointer in HeldPointers)
            {
                SnapPoint snapPoint = GetComponent<SnapPoint>();
                if (snapPoint)
                {
                    if (snapPoint.CurrentSnap || snapPoint.IsAttached)
                    {
                        if (!snapPoint.m_Permanent)
                        {
                            float moveDistance = Vector2.Distance(pointer.transform.position, pointer.JointAnchor);
                            // The pointer must have moved farther from its anchor than the snap
                            // point's unsnap radius.
                            if (moveDistance > snapPoint.m_UnsnapRadius)
                            {
                                snapPoint.Unsnap(pointer.transform.position);
                                break;
                            }
                        }
                    }
                }
            }

            UpdateSnapPoints();
        }
    }

    // Update snap points.
    private void UpdateSnapPoints()
    {
        if (!m_ControlSnapPoints)
        {
            return;
        }

        SnapPoint[] snapPoints = GetComponents<SnapPoint>();
        foreach (SnapPoint snapPoint in snapPoints)
        {
            // With m_ClearPointerOnSnap set, a successful snap releases every hovering and holding
            // pointer.
            if (snapPoint.TestAndSnap() && m_ClearPointerOnSnap)
            {
                ClearPointer();
            }
        }
    }

    // Used for testing if this object has snapped.
    public bool IsAttached()
    {
        // True if any SnapPoint on this object reports being attached.
        return GetComponents<SnapPoint>().Any(s => s.IsAttached);
    }
}

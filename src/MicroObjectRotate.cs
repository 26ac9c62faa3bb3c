/*
 * Turns an object about its own pivot while a held pointer circles it. OnPointerDown clears the
 * angle reference and records where on the object the pointer grabbed. Each OnPointerDrag asks the
 * controller how far the angle has progressed, scales it and may speed-limit it. It then rotates
 * both the object and the pointer, and pins the pointer back onto the grab spot. The accumulated
 * degrees fire RotateEvents once they pass a threshold in the matching direction.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

// Events after certain amount of rotation.
[System.Serializable]
public class RotateEvent
{
    [TooltipAttribute("Fires event after rotating this many degrees. Positive is clockwise, negative ccw.")]
    public float m_Degrees = 360.0f;
    public string m_Event = "Rotate";
}

public class MicroObjectRotate : MicroObject
{
    public float m_RotateRatio = 1.0f;      // Speed of rotation.
    [TooltipAttribute("Negative means no maximum speed.")]
    public float m_RotateSpeed = -1.0f;     // Speed of rotation.

    public List<RotateEvent> m_RotateEvents = new List<RotateEvent>();  // Events to be triggering after degrees witnessed.
    [TooltipAttribute("Resets angle count when clicked.")]
    public bool m_ResetOnDown = true;

    private Vector2 m_DownLocalOffset = Vector2.zero;
    private Vector2 m_AngleReference = Vector2.zero;

    private float m_MovedDegrees;

    public override void OnPointerDown(Pointer a_Pointer)
    {
        if (m_ResetOnDown)
        {
            m_MovedDegrees = 0.0f;
        }

        // The reference is cleared so an angle from an earlier grab is not carried into this one.
        m_AngleReference = Vector2.zero;
        m_DownLocalOffset = transform.InverseTransformPoint(a_Pointer.transform.position);
        base.OnPointerDown(a_Pointer);
    }

    // The object has moved.
    public override bool OnPointerDrag(Pointer a_Pointer, IController a_Controller)
    {
        float deltaAngle = a_Controller.AngleProgress(a_Pointer.transform.GetAngle(), ref m_AngleReference) * m_RotateRatio;

        if (m_RotateSpeed >= 0.0f)
        {
            // For example, with a speed of 90 and a frame delta of 0.1, any step is limited to
            // between -9 and 9 degrees.
            deltaAngle = Mathf.Clamp(deltaAngle, -(m_RotateSpeed * GameTime.delta), m_RotateSpeed * GameTime.delta);
        }

        transform.SetAngle(transform.GetAngle() + deltaAngle);
        a_Pointer.transform.SetAngle(a_Pointer.transform.GetAngle() + deltaAngle);
        // Keeps the pointer on the same local spot of the object it grabbed in OnPointerDown.
        a_Pointer.transform.position = transform.TransformPoint(m_DownLocalOffset);

        // The accumulated count takes the opposite sign of the applied rotation.
        m_MovedDegrees -= deltaAngle;
        foreach (RotateEvent rotateEvent in m_RotateEvents)
        {
            // The threshold is passed only when the count is strictly larger in size and has the
            // same sign. For example, 361 fires a 360 event and resets the count to 0, so any
            // later events in the list compare against 0 this frame.
            if (Math.Abs(m_MovedDegrees) > Math.Abs(rotateEvent.m_Degrees) && Math.Sign(m_MovedDegrees) == Math.Sign(rotateEvent.m_Degrees))
            {
                m_MovedDegrees = 0.0f;

                Events.Send(this, rotateEvent.m_Event, this);
            }
        }

        base.OnPointerDrag(a_Pointer, a_Controller);
        return true;
    }

    public override void OnPointerLeave(Pointer a_Pointer)
    {
        // Undoes the angle given to the pointer while it was dragging.
        a_Pointer.transform.SetAngle(0.0f);
        base.OnPointerLeave(a_Pointer);
    }
}

/*
 * Constrains an object to slide back and forth along one local axis. The middle of the travel is
 * the local position captured in Start, and the ends lie m_PumpDistance on either side; Percent
 * maps that range to 0..1. OnPointerDrag moves the object along the axis using the controller's
 * direction and carries the pointer with it. UpdatePump runs from Update unless m_SelfUpdate is
 * off. It can return the object to its default position, and it sends each event whose threshold
 * Percent has crossed since the last call.
 */
using System.Collections.Generic;

using UnityEngine;

// Events on the pumper movement.
[System.Serializable]
public class MicroObjectPumpEvent
{
    /// <summary>
    /// This is a threshold on the Percent scale of 0..1. The event fires whenever Percent passes it
    /// in either direction.
    /// </summary>
    public float m_Value;
    public string m_Event = string.Empty;
    /// <summary>
    /// Receiver of the event; when empty, the pump's own GameObject is used.
    /// </summary>
    public GameObject m_Target;
}

public class MicroObjectPump : MicroObject
{
    [Range(-1.0f, 1.0f)]
    public float m_DefaultPosition; // Default position is a plain value.

    public bool m_ResetPosition;        // When finished moving, goes back to the default position.
    public Vector2 m_LocalAxis = Vector2.zero;  // Local axis of movement.
    public float m_PumpSpeed = 1.0f;        // Speed.
    public float m_PumpDistance = 1.0f;     // Distance.
    public List<MicroObjectPumpEvent> m_PumpEvents = new List<MicroObjectPumpEvent>();  // Events to trigger at a specific value.
    public bool m_SelfUpdate = true;

    private Vector2 m_StartPosition = Vector2.zero;
    private float m_LastPercent;

    public float Percent
    {
        get
        {
            // The result is the distance from the negative end divided by the full length. For
            // example, with m_PumpDistance 2, the start position gives 2 / 4 = 0.5 and the
            // positive end gives 4 / 4 = 1.
            return (Vector2.Distance(transform.localPosition, (m_StartPosition - (m_LocalAxis.normalized * m_PumpDistance))) / (m_PumpDistance * 2));
        }

        // The value is clamped to 0..1, then mapped to -1..1 along the axis. For example, 0.25
        // becomes -0.5, halfway from the start toward the negative end.
        set
        {
            // Position between min and max
            transform.localPosition = (m_StartPosition + (m_LocalAxis.normalized * m_PumpDistance * ((Mathf.Clamp01(value) - 0.5f) * 2.0f)));
        }
    }

    protected override void Start()
    {
        base.Start();
        // The start must be captured before moving to the default position, because Percent and
        // every target position are measured from it.
        m_StartPosition = transform.localPosition;
        transform.localPosition = (m_StartPosition + (m_LocalAxis.normalized * m_PumpDistance * m_DefaultPosition));
        m_LastPercent = Percent;
    }

    // Grabbed object has moved.
    public override bool OnPointerDrag(Pointer a_Pointer, IController a_Controller)
    {
        Vector2 controllerMovement = a_Controller.Direction(Separation.Individual);
        // Controller motion is turned into the parent's space and projected onto the axis, so this
        // needs a parent transform.
        float pumpMovement = Vector2.Dot(transform.parent.InverseTransformDirection(controllerMovement), m_LocalAxis.normalized);
        // The sign of the movement picks which end to head for, and its size sets the step. For
        // example, a projection of -0.5 with speed 2 moves toward the negative end at 1 unit per
        // second of game time.
        var newPosition = Vector2.MoveTowards(transform.localPosition, m_StartPosition + (m_LocalAxis.normalized * m_PumpDistance * Mathf.Sign(pumpMovement)),
            Mathf.Abs(pumpMovement) * m_PumpSpeed * GameTime.delta);

        // The pointer is shifted by the same world-space offset, so it stays on the handle.
        a_Pointer.transform.position += transform.parent.TransformDirection(newPosition.ToVector3() - transform.localPosition);
        transform.localPosition = newPosition;
        base.OnPointerDrag(a_Pointer, a_Controller);
        return true;
    }

    protected override void Update()
    {
        base.Update();

        if (m_SelfUpdate)
        {
            UpdatePump();
        }
    }

    // Update function so it can be moved externally.
    public void UpdatePump()
    {
        // Return to default position.
        if (m_ResetPosition && !IsHeld)
        {
            // When the pump is released with reset enabled, it slides back to the default position
            // at m_PumpSpeed units per second of game time.
            transform.localPosition = Vector2.MoveTowards(transform.localPosition, m_StartPosition + (m_LocalAxis.normalized * m_PumpDistance * m_DefaultPosition), m_PumpSpeed * GameTime.delta);
        }

        // Crossed any events.
        foreach (MicroObjectPumpEvent pumpEvent in m_PumpEvents)
        {
            // For example, a previous Percent of 0.4 and a current 0.6 cross a threshold of 0.5
            // and fire. Starting exactly at 0.5 fires nothing, because the previous value must be
            // strictly on one side.
            if ((m_LastPercent < pumpEvent.m_Value && Percent >= pumpEvent.m_Value) ||
                (m_LastPercent > pumpEvent.m_Value && Percent <= pumpEvent.m_Value))
            {
                Events.Send(gameObject, pumpEvent.m_Event, pumpEvent.m_Target ? pumpEvent.m_Target : gameObject);
            }
        }

        m_LastPercent = Percent;
    }

    private void OnDrawGizmos() {

        Gizmos.color = Color.blue;
        Vector3 axis = transform.TransformDirection( m_LocalAxis ).normalized * m_PumpDistance;
        Gizmos.DrawLine( transform.position + axis, transform.position - axis );
    }
}

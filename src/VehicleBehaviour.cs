/*
 * Seats a character in a vehicle. On entry the character's other behaviours are saved and
 * disabled, the seat is taken, and the pointer becomes a steering arrow or is hidden. Leave undoes
 * each step and restores the pointer's earlier visibility. On each physics step that the vehicle
 * allows input, rotation and thrust go through the vehicle's Rigidbody2D: rotation aims at the
 * pointer or follows the stick and is smoothed into torque, and thrust pushes along the move
 * direction while primary is held and fuel remains. AssignObject must run before Enter.
 */
using UnityEngine;

/// <summary>
/// Causes a character to take control and ride a cart
/// Links character and cart together so that input and controls are still registered.
/// 
/// Constraining velocity:
/// http://answers.unity3d.com/questions/45028/setting-maximum-velocity-for-rigidbody2d-game-obje.html
/// </summary>
public class VehicleBehaviour : CharacterBehaviour
{
    float m_MoveInputThreshold = 0.1f; // require input greater than this to move
    /// <summary>
    /// Smooth time in seconds passed to SmoothDampAngle.
    /// </summary>
    float m_RotateSmoothTime = 1;

    Vehicle m_Vehicle;
    Rigidbody2D m_RigidBody;

    // cached 
    bool m_CachedPointerVisible;
    /// <summary>
    /// Velocity state that SmoothDampAngle carries between physics steps.
    /// </summary>
    float m_CurrentAngularVelocity;
    /// <summary>
    /// Read once on Enter for UpdatePointerState, while FixedUpdate asks the vehicle again on each
    /// step.
    /// </summary>
    private bool m_ControlsRotation;

    public override void AssignObject(GameObject a_AssignObject)
    {
        base.AssignObject(a_AssignObject);

        // Enter and FixedUpdate rely on these, so the assigned object needs a Vehicle whose object
        // also holds a Rigidbody2D.
        m_Vehicle = a_AssignObject.GetComponent<Vehicle>();
        m_RigidBody = m_Vehicle.GetComponent<Rigidbody2D>();
    }

    //---------------------------------------------------------------------------------------------------
    // a charatcer enters willing to use the vehicle
    // flip roles
    //---------------------------------------------------------------------------------------------------
    public override void Enter()
    {
        base.Enter();

        Character.SaveBehaviours();
        Character.DisableAllBehaviours();

        m_Vehicle.Seat(Character);

        // Visibility is cached before UpdatePointerState may hide the pointer, so Leave can
        // restore it.
        m_CachedPointerVisible = Character.m_Pointer.Visible;
        m_ControlsRotation = m_Vehicle.ControlsRotation(Character.m_Identity);

        UpdatePointerState();
    }

    //---------------------------------------------------------------------------------------------------
    // the other character activates theirs to take over, parent pickedup / died. this character was trumped
    // flip roles
    //---------------------------------------------------------------------------------------------------
    public override void Leave()
    {
        base.Leave();

        Character.RestoreBehaviours();

        m_Vehicle.UnSeat(Character);
        Character.m_Pointer.Icon = PointerIcon.Default;
        Helpers.SetAngle(Character.m_Pointer.transform, 0);

        Character.m_Pointer.Visible = m_CachedPointerVisible;
    }

    //---------------------------------------------------------------------------------------------------
    // move and rotate vehicle, this koiers character
    //---------------------------------------------------------------------------------------------------
    void FixedUpdate()
    {
        // Nothing happens while the vehicle refuses input or this behaviour is disabled.
        if (!m_Vehicle.AllowInput || !enabled)
            return;

        // Re-applied every step, so the pointer stays an arrow or stays hidden.
        UpdatePointerState();

        // rotate
        if (m_Vehicle.ControlsRotation(Character.m_Identity) || m_Vehicle.m_SharedControls == Separation.Combined)
        {
            float curAngle = Helpers.GetAngle(m_Vehicle.transform);
            float desiredAngle = curAngle;

            // Unsigned angle between up and the local move direction, for example 90 for a
            // sideways move direction. Vector2.Angle never returns a negative value.
            float localAngle = Vector2.Angle(Vector2.up, m_Vehicle.m_MoveDirection);

            // angle to pointer (relative to center of vehicle), adjusted to direction of vehicle
            if (Character.m_Pointer.Visible)
            {
                Vector2 toPointer = Character.m_Pointer.transform.position - m_Vehicle.transform.position;

                float angleToPointer = Helpers.GetAngle(toPointer);

                desiredAngle = angleToPointer + localAngle + 90;

                // The pointer arrow is turned by the same 90-degree offset as the vehicle.
                Helpers.SetAngle(Character.m_Pointer.transform, angleToPointer + 90);
            }
            // delta angle
            else
            {
                Vector2 moveInput = Character.Controller.Direction(m_Vehicle.m_SharedControls);
                if (moveInput.magnitude > m_MoveInputThreshold)
                {
                    Vector2 localDirection = m_Vehicle.transform.TransformDirection(m_Vehicle.m_MoveDirection);
                    // Without a visible pointer, stick input above the threshold turns the vehicle
                    // by the signed angle between the input and the world-space move direction.
                    float deltaAngle = Helpers.SignedAngle(moveInput, localDirection);

                    desiredAngle = curAngle - deltaAngle;
                }
            }
            
            if(m_Vehicle.m_RestrictAngle)
            {
                // Wraps once into -180..180 before clamping. For example, 350 becomes -10 and is
                // then checked against the range correctly.
                if (desiredAngle > 180) desiredAngle -= 360;
                if (desiredAngle < -180) desiredAngle += 360;

                desiredAngle = Mathf.Clamp(desiredAngle, m_Vehicle.m_AngleRange.x, m_Vehicle.m_AngleRange.y);
            }

            // Uses unlimited maximum speed and steps by GameTime.delta.
            float angle = Mathf.SmoothDampAngle(curAngle, desiredAngle, ref m_CurrentAngularVelocity, m_RotateSmoothTime, float.MaxValue, GameTime.delta);

            // Torque equals this step's smoothed change in angle. For example, curAngle 10
            // smoothed to 12 adds a torque of 2.
            float angleStep = angle - curAngle;

            m_RigidBody.AddTorque(angleStep);

            // rotate object
            if (m_Vehicle.m_RotateObject)
            {
                // The extra rotating object turns by the same step, scaled by its speed.
                Helpers.AddAngle(m_Vehicle.m_RotateObject, angleStep * m_Vehicle.m_RotateObjectSpeed);
            }
        }

        // move
        if (m_Vehicle.ControlsMovement(Character.m_Identity) || m_Vehicle.m_SharedControls == Separation.Combined)
        {
            bool isFlying = m_Vehicle.AllowInput && m_Vehicle.IsFuelRemaining && 
                Character.Controller.Primary(m_Vehicle.m_SharedControls);
            if (isFlying)
            {
                m_RigidBody.AddForce(m_Vehicle.transform.TransformDirection(m_Vehicle.m_MoveDirection.normalized) * m_Vehicle.m_MoveSpeed);

                // Fuel drops by elapsed game time, so it counts seconds of thrust.
                m_Vehicle.FuelRemaining -= GameTime.delta;

                m_Vehicle.PlayThrust = true;

                // rotate object
                if (m_Vehicle.m_RotateObject)
                {
                    Helpers.AddAngle(m_Vehicle.m_RotateObject, m_Vehicle.m_RotateObjectThrustSpeed);
                }
            }
        }
    }

    void UpdatePointerState()
    {
        // A seat with rotation control gets an arrow pointer. A seat without it hides the pointer,
        // and Leave restores it.
        if (m_ControlsRotation)
        {
            Character.m_Pointer.Icon = PointerIcon.Arrow;
        }
        else
        {
            Character.m_Pointer.Visible = false;
        }
    }
}

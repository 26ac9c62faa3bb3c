/*
 * Lets a character crank a cage's winch. Mostly vertical stick input moves a handle value within
 * plus or minus m_MotionRange. The grip state, a direction axis and that frame's change in the
 * value are passed to the cage through SetGripMovement. Entry saves and disables the character's
 * other behaviours and stops the move animation; leaving restores them.
 */
using UnityEngine;

public class WinchBehaviour : CharacterBehaviour
{
    public float m_MotionRange = 45; // in world units
    public float m_MoveSpeed = 200; // in world units per second 

    float m_Value;
    Cage m_Cage;
    
    public override void AssignObject(GameObject a_AssignObject)
    {
        // A missing Cage only logs a warning, and Update then does nothing.
        m_Cage = a_AssignObject.GetComponent<Cage>();

        if (m_Cage == null)
        {
            Debug.LogWarning("Cage is null in winch behaviour.");
        }
    }

    void UpdateAnimIsWinch()
    {
        // In singleplayer the Baxter character shows the winch pose only while primary is held; in
        // every other case the pose is always shown.
        if (DeepSingleton<GameState>.Instance.CoopType == CoopType.Singleplayer && Character.m_Identity == Identity.Baxter)
            Character.AnimIsWinch = Character.Controller.Primary(Separation.Individual);
        else
            Character.AnimIsWinch = true;
    }

    void Update()
    {
        if (m_Cage == null)
            return;

        Vector2 direction = m_Character.Controller.Direction(Separation.Individual);

        UpdateMovement(direction);
    }

    void UpdateMovement(Vector2 a_Input)
    {
        bool isGripped = m_Character.Controller.Primary(Separation.Individual);

        UpdateAnimIsWinch();

        float winchValue = 0;

        a_Input.Normalize();

        // Without primary held the handle moves freely; either way only on mostly vertical input.
        if ((!isGripped || m_Cage.CanBeMovedBy(Character.m_Identity)) && Mathf.Abs(a_Input.y) > Mathf.Abs(a_Input.x))
        {
            Character.AnimMoveFactor = a_Input.y;

            float deltaMotion = a_Input.y * GameTime.delta * m_MoveSpeed;

            float previousValue = m_Value;

            // The value moves against the input. For example, input y 1 with delta 0.01 and speed
            // 200 subtracts 2. winchValue is the change left after the clamp, so it is 2 there and
            // 0 once the value is pinned at a limit.
            m_Value = Mathf.Clamp(m_Value - deltaMotion, -m_MotionRange, m_MotionRange);

            winchValue = previousValue - m_Value;
        }

        // The axis reports the input direction only while the value can still move that way.
        Axis axis = Axis.Invalid;

        if (a_Input.y < 0 && m_Value < m_MotionRange)
        {
            axis = Axis.YNegative;
        }
        else if (a_Input.y > 0 && m_Value > -m_MotionRange)
        {
            axis = Axis.YPositive;
        }

        // Multiplying by the sign of m_MoveSpeed cancels a negative speed, so the sign of the
        // passed value follows the input direction.
        m_Cage.SetGripMovement(isGripped, axis, winchValue * Mathf.Sign(m_MoveSpeed), Character.m_Identity);
    }

    public override void Enter()
    {
        base.Enter();

        Character.SaveBehaviours();
        Character.DisableAllBehaviours();
        UpdateAnimIsWinch();

        Character.AnimIsMove = false;
    }
    
    public override void Leave()
    {
        base.Leave();

        Character.AnimIsMove = true;
        Character.AnimIsWinch = false;

        Character.DisableAllBehaviours();
        Character.RestoreBehaviours();
    }
}

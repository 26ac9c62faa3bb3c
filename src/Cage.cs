/*
 * A cage that players hoist by working grips. Each CageGrip swaps an open object for a closed one.
 * SetGripMovement records a player's grip and, if CanBeMovedBy allows it, raises the cage by the
 * grip delta. Update lets the cage fall while no grip is held and clamps its height to the range
 * above the start height recorded in Start. It sends m_TargetEvent at the top.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CageGrip
{
    public bool IsGripped
    {
        // The gripped state is read back from m_Closed's active flag, so the two objects are the
        // only store of it.
        get { return m_Closed.activeSelfT(); }
        set
        {
            m_Open.SetActiveT(!value);
            m_Closed.SetActiveT(value);
        }
    }


    public GameObject m_Open;
    public GameObject m_Closed;
    public Identity m_Identity;
    public Axis m_Direction;
}

public class Cage : MonoBehaviour
{
    public List<CageGrip> m_CageGrips = new List<CageGrip>();

    public float m_HoistSpeed = -0.005f;
    public float m_Height = 2.0f;
    public float m_FallSpeed = -0.5f;
    public string m_TargetEvent = "ReachedTop";

    /// <summary>
    /// In singleplayer, a held Baxter grip blocks every identity from moving the cage, Baxter
    /// included. The list needs a grip for a_Identity and, in singleplayer, one for Baxter.
    /// </summary>
    public bool CanBeMovedBy(Identity a_Identity)
    {
        bool baxterGripped = DeepSingleton<GameState>.Instance.CoopType == CoopType.Singleplayer && 
            m_CageGrips.Find(g => g.m_Identity == Identity.Baxter).IsGripped;
        return m_CageGrips.Find(g => g.m_Identity == a_Identity).IsGripped && !baxterGripped;
    }

    bool IsGripped
    {
        get { return m_CageGrips.Exists(g => g.IsGripped); }
    }

    void Start()
    {
        m_StartPosition = transform.position.y;
    }

    public bool SetGripMovement(bool a_IsGripped, Axis a_Axis, float a_GripDelta, Identity a_Identity)
    {
        var grip = m_CageGrips.Find(c => Helpers.Match(c.m_Identity, a_Identity));
        grip.m_Direction = a_Axis;
        grip.IsGripped = a_IsGripped;

        if(CanBeMovedBy(a_Identity))
        {
            Vector3 position = transform.position;
            // The default hoist speed is negative, so a grip delta of -100 raises the cage by 0.5
            // units.
            position.y += a_GripDelta * m_HoistSpeed;
            transform.position = position;
            return true;
        }

        return false;
	}

    void Update()
    {
        Vector3 position = transform.position;
        if(!IsGripped)
        {
            position.y += m_FallSpeed * GameTime.delta;
        }

        // This is checked before clamping, so the event is sent on every frame the cage sits at
        // the top.
        if(position.y >= m_StartPosition + m_Height)
        {
            Events.Send(this, m_TargetEvent, this);
        }

        position.y = Mathf.Clamp(position.y, m_StartPosition, m_StartPosition + m_Height);
        transform.position = position;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Vector3 position = transform.position;
        position.y += m_Height;
        Gizmos.DrawLine(transform.position, position);
    }

    float m_StartPosition;
}

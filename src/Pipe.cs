/*
 * A pipe piece in the pipe puzzle. While held, it snaps to the parent Pipes grid whenever a placed
 * pipe's opening faces one of its own. On the attempt-weld event it snaps again and joins the
 * grid. It inherits start or end connectivity from its neighbours and then stops being movable.
 * Success is reported once it links both. Pipes also writes the path fields during the fill
 * animation.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pipe : BaseAction
{
    public List<Axis> m_Connections = new List<Axis>();
    public List<ParticleSystem> m_Effects = new List<ParticleSystem>();
    public List<ProgressInk> m_Fills = new List<ProgressInk>();

    public string m_OnAttemptWeldEvent = "AttemptWeld";
    public string m_OnWeldEvent = "Weld";
    public string m_OnWeldedToEvent = "WeldedTo";

    public bool m_ConnectedToStart = false;
    public bool m_ConnectedToEnd = false;

    /// <summary>
    /// This is -1 for unvisited; Pipes sets it to the pipe count along the route from the start
    /// pipe.
    /// </summary>
    [HideInInspector]
    public int m_Distance = -1;
    [HideInInspector]
    public bool m_IsPath = false;

    public SoundProperties m_SnapSound;

    void Start()
    {
        m_Pipes = GetComponentInParent<Pipes>();
        if (m_Pipes == null)
        {
            Debug.LogWarning("Pipe could not find Pipes in parent.");
        }
        m_MicroObject = GetComponent<MicroObject>();
        m_RigidBody = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        // Defend against dependency order errors on start.
        if (m_Pipes && m_MicroObject && m_MicroObject.IsHeld)
        {
            m_IsSnapped = Snap();
        }
        else m_IsSnapped = false;
    }

    public List<Axis> WorldConnections
    {
        get
        {
            // Local connection axes are rotated by the transform into world axes, so rotating the
            // piece changes which neighbours it meets.
            return m_Connections.ConvertAll(c => transform.TransformDirection(c.ToVector2()).ToAxis());
        }
    }

    bool Snap()
    {
        // AdjacentPipesAt returns nothing for an occupied cell, so a pipe only snaps into empty
        // cells that a placed neighbour opens onto.
        if (m_Pipes.AdjacentPipesAt(this).Count > 0)
        {
            transform.position = m_Pipes.SnapToGrid(transform.position);
            if (m_SnapSound != null && !m_IsSnapped)
            {
                m_SnapSound.Play(transform.position, SoundOrigin.Micro);
            }
            if (m_RigidBody != null)
            {
                // The rigidbody is moved too, so physics does not pull the piece off the grid
                // point.
                m_RigidBody.MovePosition(transform.position);
            }
            return true;
        }
        return false;
    }

    public override void ReceiveEvent(string a_EventName, bool a_LocalEvent)
    {
        // The event only counts when its locality matches the inherited m_LocalEventsOnly.
        if (MatchEvent(m_OnAttemptWeldEvent, a_EventName) && a_LocalEvent == m_LocalEventsOnly)
        {
            AttemptWeld();
        }
    }

    void AttemptWeld()
    {
        if (Snap() && m_RigidBody && m_MicroObject)
        {
            var adjacent = m_Pipes.AdjacentPipesAt(this);
            adjacent.ForEach(s =>
            {
                // Flags pass only from direct neighbours at weld time. If A touches the start and
                // B is welded to A, B gets the start flag; pipes welded earlier are not updated
                // later.
                m_ConnectedToStart |= s.m_ConnectedToStart;
                m_ConnectedToEnd |= s.m_ConnectedToEnd;
                Events.Send(gameObject, m_OnWeldedToEvent, s.gameObject);
            });
            // Adjacency must be read before Add: once the cell is occupied, AdjacentPipesAt
            // returns nothing.
            m_Pipes.Add(this);
            m_Pipes.UpdateDrips();
            m_RigidBody.SetKinematic(true);
            m_MicroObject.m_Selectable = false;
            Outline outline = GetComponent<Outline>();
            if (outline)
            {
                outline.Remove();
                outline.enabled = false;
            }
            Events.Send(gameObject, m_OnWeldEvent, gameObject);
            if (m_ConnectedToStart && m_ConnectedToEnd)
            {
                m_Pipes.Success();
            }
        }
    }

    public bool ConnectsInWorldDirection(Axis a_Axis)
    {
        // This is the inverse of WorldConnections: a world axis is turned into the local frame and
        // rounded to a grid axis before matching.
        Vector2 direction = transform.InverseTransformDirection(a_Axis.ToVector2());
        Axis localAxis = Helpers.ToVector2Int(direction).ToAxis();
        return m_Connections.Exists(c => c == localAxis);
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.matrix = transform.localToWorldMatrix;
        foreach (var connection in m_Connections)
        {
            Gizmos.DrawSphere(connection.ToVector2() * 0.25f, 0.06f);
        }
    }

    Pipes m_Pipes;
    MicroObject m_MicroObject;
    Rigidbody2D m_RigidBody;
    bool m_IsSnapped = false;
}

/*
 * A pipe puzzle grid built on MicroGrid. It maps grid cells to placed pipes, starting with the
 * fixed start and end pipes. A progress bar drains over m_PuzzleTime and sends a failure event
 * when empty. When a pipe reports success, the timer stops and a coroutine animates the route. It
 * does a breadth-first search from the start, walks back from the end along falling distances,
 * lights each path pipe's fill in turn, and sends the finish event.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Pipes : MicroGrid
{
    public IProgressBar m_Progress;
    public float m_PuzzleTime = 160.0f;
    public GameObject m_FailureEventTarget;
    public string m_SendFailureEvent = "Failure";

    public Pipe m_Start;
    public Pipe m_End;

    public GameObject m_PipesCompleteObject;
    public GameObject m_FinishEventTarget;
    public string m_SendFinishEvent = "Finish";

    void Start()
    {
        Add(m_Start);
        Add(m_End);
    }

    void Update()
    {
        if (m_Running)
        {
            // The bar drains by delta over puzzle time. With 160 seconds, a full bar of 1.0
            // empties in 160 seconds. Clearing m_Running on failure or success freezes it.
            m_Progress.SetValue(m_Progress.GetValue() - GameTime.delta / m_PuzzleTime);
            if (m_Progress.GetValue() <= 0.0f)
            {
                Events.Send(gameObject, m_SendFailureEvent, m_FailureEventTarget ? m_FailureEventTarget : gameObject);
                m_Running = false;
            }
        }
    }

    public void Success()
    {
        // Success is ignored after failure or a previous success, so the fill animation runs at
        // most once.
        if (!m_Running)
        {
            return;
        }

        m_Running = false;
        StartCoroutine(RunFillAnimation());
    }

    Pipe PipeThatConnectsInWorldDirection(Vector2Int a_GridPosition, Axis a_Axis)
    {
        if (Occupied(a_GridPosition))
        {
            var pipe = m_Pipes[a_GridPosition];
            if (pipe.ConnectsInWorldDirection(a_Axis))
            {
                return pipe;
            }
        }
        return null;
    }

    public void Add(Pipe a_Pipe)
    {
        // A pipe at an already occupied cell replaces the entry there.
        m_Pipes[GetGridPosition(a_Pipe.transform.position)] = a_Pipe;
    }

    public void UpdateDrips()
    {
        // Stop drips where unconnected.
        foreach (var kvp in m_Pipes)
        {
            var pipe = kvp.Value;
            var connections = pipe.WorldConnections;
            // Effect i belongs to world connection i. Min guards against the two lists differing
            // in length.
            for (int i = 0; i < Mathf.Min(connections.Count, pipe.m_Effects.Count); ++i)
            {
                // A drip runs where the neighbouring cell in that direction is empty; occupancy
                // alone decides, not whether the neighbour connects back.
                bool emit = !Occupied(kvp.Key + connections[i].ToVector2Int());
                var emission = pipe.m_Effects[i].emission;
                emission.enabled = emit;
                // Each call gives every effect a fresh emission rate from Dice.Range(0.2, 1.0).
                var rate = new ParticleSystem.MinMaxCurve(Dice.Range(0.2f, 1.0f));
                emission.rateOverTime = rate;
            }
        }
    }

    /// <summary>
    /// This is meant for a pipe not yet in the grid: for an occupied cell it returns an empty list.
    /// Otherwise it lists neighbours whose opening faces back at this pipe.
    /// </summary>
    public List<Pipe> AdjacentPipesAt(Pipe a_Pipe)
    {
        var adjacent = new List<Pipe>();
        var gridPosition = GetGridPosition(a_Pipe.transform.position);
        if (!Occupied(gridPosition))
        {
            a_Pipe.WorldConnections.ForEach(c =>
            {
                Helpers.AddNotNull(adjacent, PipeThatConnectsInWorldDirection(gridPosition + c.ToVector2Int(), c.Opposite()));
            });
        }
        return adjacent;
    }

    /// <summary>
    /// This is the same lookup without the occupancy check, for pipes already placed.
    /// </summary>
    public List<Pipe> ConnectedPipesAt(Pipe a_Pipe)
    {
        var connected = new List<Pipe>();
        var gridPosition = GetGridPosition(a_Pipe.transform.position);
        a_Pipe.WorldConnections.ForEach(c =>
        {
            Helpers.AddNotNull(connected, PipeThatConnectsInWorldDirection(gridPosition + c.ToVector2Int(), c.Opposite()));
        });
        return connected;
    }

    public bool Occupied(Vector2Int a_GridPosition)
    {
        return m_Pipes.ContainsKey(a_GridPosition);
    }

    IEnumerator RunFillAnimation()
    {
        m_PipesCompleteObject.SetActiveT(true);
        foreach (var kvp in m_Pipes)
        {
            kvp.Value.m_IsPath = false;
            kvp.Value.m_Distance = -1;
        }
        m_Start.m_IsPath = true;
        // Start is distance 1, so -1 still means unvisited; its neighbours get 2, theirs 3, and so
        // on.
        m_Start.m_Distance = 1;

        var iterate = new List<Pipe> { m_Start };
        Pipe pipe = null;
        while (iterate.Count > 0)
        {
            // Taking from the front and appending at the back makes this breadth-first, so each
            // distance is the fewest pipes from the start.
            pipe = iterate.FirstOrDefault();
            var connected = ConnectedPipesAt(pipe);
            foreach (var connection in connected)
            {
                if (connection.m_Distance == -1)
                {
                    connection.m_Distance = pipe.m_Distance + 1;
                    iterate.Add(connection);
                }
            }
            iterate.Remove(pipe);
        }
        if (m_Debug)
        {
            Debug.Log("End is at distance " + m_End.m_Distance);
        }
        iterate.Clear();
        pipe = m_End;
        pipe.m_IsPath = true;
        iterate.Insert(0, pipe);
        // It walks from the end to any connected pipe one step closer, inserting at the front so
        // the list runs start to end. If the end was never reached, its distance is -1 and the
        // path is just the end pipe.
        while (pipe.m_Distance > 1)
        {
            pipe = ConnectedPipesAt(pipe).FirstOrDefault(p => p.m_Distance == pipe.m_Distance - 1);
            if (pipe == null)
            {
                Debug.LogError("Could not find unbroken path to finish. Something went wrong!", gameObject);
                break;
            }
            else
            {
                iterate.Insert(0, pipe);
                pipe.m_IsPath = true;
            }
        }

        for (int i = 1; i < iterate.Count; ++i)
        {
            var pipePath = iterate[i];
            var previousPipe = iterate[i - 1];
            // The direction toward the previous pipe is rotated into this pipe's local frame and
            // rounded to an axis. That axis is the connection the flow enters by.
            Vector2 direction = previousPipe.transform.position - iterate[i].transform.position;
            Vector2 rotated = Helpers.Rotate(direction, -Helpers.GetAngle(pipePath.transform));
            Vector2Int directionInt = Helpers.ToVector2Int(rotated.normalized);
            Axis axis = directionInt.ToAxis();
            // m_Fills[j] pairs with m_Connections[j], so m_Connections needs at least as many
            // entries. The start pipe, at index 0, gets no fill.
            for (int j = 0; j < pipePath.m_Fills.Count; ++j)
            {
                if (pipePath.m_Connections[j] == axis)
                {
                    // It lights the first inactive matching fill and waits 0.2 seconds, so the
                    // fills appear one pipe at a time.
                    if (!pipePath.m_Fills[j].gameObject.activeSelfT())
                    {
                        pipePath.m_Fills[j].gameObject.SetActiveT(true);
                        pipePath.m_Fills[j].SetValue(1.0f);
                        yield return new WaitForSeconds(0.2f);
                        break;
                    }

                }
            }
        }
        // The finish event is sent after every fill has appeared; with no target set, it goes to
        // this object.
        Events.Send(gameObject, m_SendFinishEvent, m_FinishEventTarget ? m_FinishEventTarget : gameObject);
    }

    Dictionary<Vector2Int, Pipe> m_Pipes = new Dictionary<Vector2Int, Pipe>();
    bool m_Running = true;
    bool m_Debug = false;
}

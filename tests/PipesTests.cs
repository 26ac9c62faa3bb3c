/*
 * Runs the pipe puzzle on its own, outside any story scene. Build lays out a row with a fixed
 * start pipe, a fixed end pipe and a movable middle pipe, along with a progress bar, a completion
 * object and a Recorder. Each test then sends "AttemptWeld" to the middle pipe and checks what the
 * Recorder received. One test joins the pipes and expects a single "Finish"; the other makes the
 * middle pipe unable to join and expects a single "Failure" when the one-second timer runs out.
 * Every test resets the engine before and after, so no objects carry over.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PipesTests
{
    static Pipe AddPipe(Pipes a_Pipes, string a_Name, Vector2 a_Position, bool a_Movable, params Axis[] a_Connections)
    {
        GameObject go = new GameObject(a_Name);
        // The pipe stays inactive until its connections are set, so Pipe activates with them in
        // place.
        go.SetActive(false);
        go.transform.SetParent(a_Pipes.transform, false);
        go.transform.localPosition = a_Position;
        Pipe pipe = go.AddComponent<Pipe>();
        pipe.m_Connections = new List<Axis>(a_Connections);
        // Only movable pipes get a Rigidbody2D and a MicroObject; start and end stay fixed.
        if (a_Movable)
        {
            go.AddComponent<Rigidbody2D>();
            go.AddComponent<MicroObject>();
        }
        go.SetActive(true);
        return pipe;
    }

    /// <summary>
    /// A puzzle of three cells in a row: start at (0, 0) opening right, end at (2, 0) opening
    /// left, and a straight pipe dropped near (1, 0).
    /// </summary>
    static Pipes Build(float a_PuzzleTime, out Pipe r_Middle, out Recorder r_Recorder)
    {
        Engine.Reset();
        GameObject root = new GameObject("Pipes");
        root.SetActive(false);
        Pipes pipes = root.AddComponent<Pipes>();
        pipes.m_PuzzleTime = a_PuzzleTime;
        GameObject bar = new GameObject("Progress");
        bar.transform.SetParent(root.transform, false);
        pipes.m_Progress = bar.AddComponent<ProgressBar>();
        pipes.m_Progress.m_StartValue = 1f;
        pipes.m_PipesCompleteObject = new GameObject("Complete");
        pipes.m_PipesCompleteObject.transform.SetParent(root.transform, false);
        pipes.m_PipesCompleteObject.SetActive(false);
        r_Recorder = root.AddComponent<Recorder>();
        pipes.m_Start = AddPipe(pipes, "Start", Vector2.zero, false, Axis.XPositive);
        // The start and end flags seed the chain; a welded middle pipe later holds both flags.
        pipes.m_Start.m_ConnectedToStart = true;
        pipes.m_End = AddPipe(pipes, "End", new Vector2(1f, 0f), false, Axis.XNegative);
        pipes.m_End.m_ConnectedToEnd = true;
        // Dropped at (0.6, 0.1), the pipe snaps to (0.5, 0) when welded, which is cell (1, 0); the
        // end at (1, 0) is cell (2, 0).
        r_Middle = AddPipe(pipes, "Middle", new Vector2(0.6f, 0.1f), true, Axis.XPositive, Axis.XNegative);
        root.SetActive(true);
        Engine.Frames(2);
        // The story's manager flushes event registrations each frame; this puzzle runs alone.
        Events.Update();
        return pipes;
    }

    [Fact]
    public void JoiningThePipesSucceedsAndTheTimerNoLongerFails()
    {
        Pipe middle;
        Recorder recorder;
        Pipes pipes = Build(1f, out middle, out recorder);

        Events.Send(middle.gameObject, "AttemptWeld", middle.gameObject);
        Assert.Equal(new Vector3(0.5f, 0f, 0f), middle.transform.localPosition);
        Assert.True(middle.m_ConnectedToStart && middle.m_ConnectedToEnd);
        // Two seconds passes the one-second puzzle time, yet only "Finish" is recorded, so the
        // timer does not fail a solved puzzle.
        Engine.Seconds(2f);

        Assert.Equal(new List<string> { "Finish" }, recorder.m_Received);
        Assert.True(pipes.m_PipesCompleteObject.activeSelf);
        Engine.Reset();
    }

    [Fact]
    public void TheTimerRunningOutFailsOnceAndAPipeThatJoinsNothingDoesNotWeld()
    {
        Pipe middle;
        Recorder recorder;
        Pipes pipes = Build(1f, out middle, out recorder);
        // Vertical openings match neither the start's XPositive nor the end's XNegative, so the
        // weld is refused and cell (1, 0) stays free.
        middle.m_Connections = new List<Axis> { Axis.YPositive, Axis.YNegative };

        Events.Send(middle.gameObject, "AttemptWeld", middle.gameObject);
        Assert.False(pipes.Occupied(new Vector2Int(1, 0)));
        // Half a second is inside the one-second limit, so nothing has been reported yet.
        Engine.Seconds(0.5f);
        Assert.Empty(recorder.m_Received);
        Engine.Seconds(2f);

        Assert.Equal(new List<string> { "Failure" }, recorder.m_Received);
        // A Success after the failure adds nothing, and neither does another second of time, so
        // the puzzle reports only once.
        pipes.Success();
        Engine.Seconds(1f);
        Assert.Equal(new List<string> { "Failure" }, recorder.m_Received);
        Engine.Reset();
    }
}

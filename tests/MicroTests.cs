/*
 * Checks that a MicroAction on a useable object brings up its micro-game scene, and that each
 * micro's end comes back to that object as a local event: Success, then Failure, then Cancel once
 * cancelling is allowed. Open starts a micro by sending "Action" and returns the Micro it finds.
 * The nested Recorder collects the events that come back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MicroTests
{
    class Recorder : BaseAction
    {
        public List<string> m_Received = new List<string>();

        public override void ReceiveEvent(string a_EventName, bool a_LocalEvent)
        {
            // "Action" is the event Open sends to start a micro, so it is left out and the list
            // holds only results.
            if (a_LocalEvent && a_EventName != "Action")
            {
                m_Received.Add(a_EventName);
            }
        }
    }

    static Micro Open(GameObject a_Useable)
    {
        Events.Send(a_Useable, "Action", a_Useable);
        Engine.Frames(3);
        Micro micro = Object.FindObjectOfType<Micro>();
        Assert.NotNull(micro);
        return micro;
    }

    [Fact]
    public void MicroActionSendsTheEndOfItsMicroGameBack()
    {
        Engine.Reset();
        // Loading "TestMicro" builds an object carrying a Micro, which is what Open's
        // FindObjectOfType then finds.
        SceneManager.Register("TestMicro", () => new GameObject("TestMicro").AddComponent<Micro>());
        new GameObject("MicroLoader").AddComponent<MicroLoader>();
        GameObject useable = new GameObject("Hatch");
        // The object stays inactive until m_SceneName is set, so its components activate with
        // their fields in place.
        useable.SetActive(false);
        useable.AddComponent<Useable>();
        useable.AddComponent<MicroAction>().m_SceneName = "TestMicro";
        Recorder recorder = useable.AddComponent<Recorder>();
        useable.SetActive(true);
        Engine.Frames(2);
        Events.Update();

        Open(useable).OnAction(UsedState.Success);
        Engine.Frame();
        Assert.Null(Object.FindObjectOfType<Micro>());

        Micro failing = Open(useable);
        failing.OnAction(UsedState.Failure);
        // This Success is not in the expected list at the end, so only a micro's first result is
        // sent back.
        failing.OnAction(UsedState.Success);
        Engine.Frame();

        // Cancel is refused while the micro does not allow it.
        Micro cancelled = Open(useable);
        cancelled.AllowCancel = false;
        cancelled.RequestCancel();
        Engine.Frame();
        Assert.NotNull(Object.FindObjectOfType<Micro>());
        cancelled.AllowCancel = true;
        cancelled.RequestCancel();
        Engine.Frame();

        Assert.Equal(new List<string> { "Success", "Failure", "Cancel" }, recorder.m_Received);
        Engine.Reset();
    }
}

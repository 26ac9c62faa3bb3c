using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EventsTests
{
    class Recorder : BaseAction
    {
        public static List<string> s_Calls = new List<string>();

        public override void ReceiveEvent(string a_EventName, bool a_LocalEvent)
        {
            s_Calls.Add(name + (a_LocalEvent ? ":local" : ":global") + ":" + a_EventName);
        }
    }

    static Recorder Add(string a_Name, int a_Order)
    {
        GameObject go = new GameObject(a_Name);
        go.SetActive(false);
        Recorder recorder = go.AddComponent<Recorder>();
        recorder.m_Order = a_Order;
        go.SetActive(true);
        return recorder;
    }

    [Fact]
    public void SendsGlobalThenLocalInOrderAndOnlyAfterUpdate()
    {
        Engine.Reset();
        Events.Update();
        Recorder.s_Calls.Clear();
        Recorder late = Add("Late", 5);
        Recorder early = Add("Early", 1);
        Recorder sameOrder = Add("SameOrder", 5);

        // Registration is queued until Events.Update.
        Events.Send(early.gameObject, "Go", late.gameObject);
        Assert.Empty(Recorder.s_Calls);

        Events.Update();
        Events.Send(early.gameObject, "Go", late.gameObject);
        Events.Send(early.gameObject, string.Empty);
        Assert.Equal(new[] { "Early:global:Go", "SameOrder:global:Go", "Late:global:Go", "Late:local:Go" }, Recorder.s_Calls);

        late.enabled = false;
        Events.Update();
        Recorder.s_Calls.Clear();
        Events.Send(early.gameObject, "Go");
        Assert.Equal(new[] { "Early:global:Go", "SameOrder:global:Go" }, Recorder.s_Calls);
        Engine.Reset();
        Events.Update();
    }

    [Fact]
    public void TimerFiresItsRepeatCountThenStops()
    {
        Engine.Reset();
        Recorder.s_Calls.Clear();
        foreach (int count in new[] { 3, 1, -1 })
        {
            GameObject go = new GameObject("Timer" + count);
            go.SetActive(false);
            TimerAction timer = go.AddComponent<TimerAction>();
            timer.m_OnStart = timer.m_Repeat = true;
            timer.m_RepeatCount = count;
            go.AddComponent<Recorder>();
            go.SetActive(true);
        }
        Engine.Seconds(10.5f);

        Assert.Equal(3, Recorder.s_Calls.FindAll(c => c == "Timer3:local:Event").Count);
        Assert.Single(Recorder.s_Calls.FindAll(c => c == "Timer1:local:Event"));
        // -1 repeats without end: once a second.
        Assert.Equal(10, Recorder.s_Calls.FindAll(c => c == "Timer-1:local:Event").Count);
        Engine.Reset();
        Events.Update();
    }
}

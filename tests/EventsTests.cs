/*
 * Checks the event system and several actions that run on events, using a Recorder action that
 * writes every event it receives into one static list. Each test resets the engine, builds objects
 * while they are inactive and then activates them. It sends events or advances frames and seconds,
 * and finally compares the recorded calls or the objects' state. The list is static and
 * registration waits for Events.Update, so tests clear the list and call Events.Update after
 * Engine.Reset to keep one test's listeners out of the next.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EventsTests
{
    /// <summary>
    /// Records each event as name, local or global, then event name, for example Late:local:Go.
    /// </summary>
    class Recorder : BaseAction
    {
        public static List<string> s_Calls = new List<string>();

        public override void ReceiveEvent(string a_EventName, bool a_LocalEvent)
        {
            s_Calls.Add(name + (a_LocalEvent ? ":local" : ":global") + ":" + a_EventName);
        }
    }

    /// <summary>
    /// Sets the order while the object is inactive, so it is already in place when the component is
    /// activated.
    /// </summary>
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
        // Brings queued registrations up to date before the list is cleared.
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
        // An empty event name adds nothing, as the assertion just below shows.
        Events.Send(early.gameObject, string.Empty);
        // Global calls run by ascending order, so Early at 1 comes first. The two at 5 come
        // SameOrder then Late, and the local call to the target, Late, follows all global ones.
        Assert.Equal(new[] { "Early:global:Go", "SameOrder:global:Go", "Late:global:Go", "Late:local:Go" }, Recorder.s_Calls);

        late.enabled = false;
        // After this update the disabled Late receives nothing, and a send with no target gives no
        // local call.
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
        // Repeat counts 3, 1 and -1, each on its own object with a Recorder that receives the
        // timer's local Event.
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
        // Half a second past ten whole seconds, so the endless timer has fired ten times and not
        // eleven.
        Engine.Seconds(10.5f);

        Assert.Equal(3, Recorder.s_Calls.FindAll(c => c == "Timer3:local:Event").Count);
        Assert.Single(Recorder.s_Calls.FindAll(c => c == "Timer1:local:Event"));
        // -1 repeats without end: once a second.
        Assert.Equal(10, Recorder.s_Calls.FindAll(c => c == "Timer-1:local:Event").Count);
        Engine.Reset();
        Events.Update();
    }

    /// <summary>
    /// Activation: a transition with no hide tweens hides its object on the hide event, and a
    /// progress with a single child shows it once the value is above zero.
    /// </summary>
    [Fact]
    public void ActivationHidesWithoutTweensAndShowsTheOnlyProgressChild()
    {
        Engine.Reset();
        GameObject panel = new GameObject("Panel");
        panel.SetActive(false);
        panel.AddComponent<UniqueActivateTransition>();
        panel.AddComponent<ActivateAction>().m_OnEvent = "Hide";
        panel.SetActive(true);
        Engine.Frame();
        // The transition has no hide tweens, so the Hide event leaves the panel inactive straight
        // away.
        Events.Send(panel, "Hide", panel);
        Assert.False(panel.activeSelf);

        GameObject bar = new GameObject("Bar");
        GameObject light = new GameObject("Light");
        light.transform.parent = bar.transform;
        ProgressActivate progress = bar.AddComponent<ProgressActivate>();
        // With the value still zero the lone child is off; SetValue above zero turns it on without
        // another frame.
        Engine.Frame();
        Assert.False(light.activeSelf);
        progress.SetValue(1f);
        Assert.True(light.activeSelf);
        Engine.Reset();
        Events.Update();
    }

    /// <summary>
    /// Object actions on their event: a spawn skips an empty template entry and spawns the next, a
    /// copy moves its copy-to object, and a destroy with no target clears its own children.
    /// </summary>
    [Fact]
    public void SpawnCopyAndDestroyActOnTheirObjects()
    {
        Engine.Reset();
        GameObject crate = new GameObject("Crate");
        GameObject spawner = new GameObject("Spawner");
        SpawnAction spawn = spawner.AddComponent<SpawnAction>();
        spawn.m_SpawnInOrder = true;
        spawn.m_SpawnCount = 2;
        // The first entry has no object; after two spawns in order, only one child ends up under
        // the spawner.
        spawn.m_Templates.Add(new GameObjectSpawnChance());
        spawn.m_Templates.Add(new GameObjectSpawnChance() { m_Object = crate });

        GameObject source = new GameObject("Source");
        source.transform.position = new Vector3(3f, 4f, 0f);
        GameObject marker = new GameObject("Marker");
        GameObject copier = new GameObject("Copier");
        CopyObjectTransformAction copy = copier.AddComponent<CopyObjectTransformAction>();
        copy.m_Objects.Add(source);
        copy.m_CopyToObject = marker.transform;

        GameObject box = new GameObject("Box");
        new GameObject("Lid").transform.parent = box.transform;
        DestroyAction destroy = box.AddComponent<DestroyAction>();
        // With no target and children targeted, the destroy removes Lid but keeps Box itself.
        destroy.m_UseTarget = false;
        destroy.m_TargetChildren = true;
        Engine.Frame();

        foreach (GameObject go in new[] { spawner, copier, box })
        {
            Events.Send(go, "Action", go);
        }
        // Unity carries out Object.Destroy at the end of a frame, so one more frame runs before
        // the child count is read.
        Engine.Frame();

        Assert.Equal(1, spawner.transform.childCount);
        // The copied position goes to the marker only; the copier stays at the origin.
        Assert.Equal(new Vector3(3f, 4f, 0f), marker.transform.position);
        Assert.Equal(Vector3.zero, copier.transform.position);
        Assert.True(box != null);
        Assert.Equal(0, box.transform.childCount);
        Engine.Reset();
        Events.Update();
    }

    /// <summary>
    /// The attached monitor sends its true event when every target's snap point is attached.
    /// </summary>
    [Fact]
    public void AttachedMonitorIsTrueWhenAllTargetsAreAttached()
    {
        Engine.Reset();
        Recorder.s_Calls.Clear();
        GameObject monitor = new GameObject("Monitor");
        monitor.SetActive(false);
        AttachedMonitor attached = monitor.AddComponent<AttachedMonitor>();
        foreach (string name in new[] { "Pipe", "Valve" })
        {
            GameObject target = new GameObject(name);
            target.AddComponent<SnapPoint>();
            attached.m_Targets.Add(target);
        }
        monitor.AddComponent<Recorder>();
        monitor.SetActive(true);
        // Two targets, each with a SnapPoint; a few frames let the monitor check them and send
        // True locally.
        Engine.Frames(3);

        Assert.Contains("Monitor:local:True", Recorder.s_Calls);
        Engine.Reset();
        Events.Update();
    }

    /// <summary>
    /// A multiple sprite without random-on-awake keeps the sprite it was given.
    /// </summary>
    [Fact]
    public void MultipleSpriteKeepsItsSpriteWithoutRandomOnAwake()
    {
        Engine.Reset();
        Sprite open = new Sprite() { name = "Open" };
        GameObject hatch = new GameObject("Hatch");
        hatch.SetActive(false);
        hatch.AddComponent<SpriteRenderer>().sprite = open;
        MultipleSprite sprites = hatch.AddComponent<MultipleSprite>();
        sprites.m_Sprites.Add(new MultipleSpriteEntry() { m_Sprite = new Sprite() { name = "Closed" }, m_Name = "Closed" });
        // No random pick on awake, so activation keeps Open rather than the Closed entry.
        hatch.SetActive(true);

        Assert.Same(open, hatch.GetComponent<SpriteRenderer>().sprite);
        Engine.Reset();
    }

    /// <summary>
    /// Tweens on their start event: a delayed scale waits its delay once, so it ends at delay plus
    /// time, and a local move by a vector moves by that vector inside an offset parent.
    /// </summary>
    [Fact]
    public void TweensWaitTheirDelayOnceAndMoveLocallyByTheirVector()
    {
        Engine.Reset();
        GameObject hull = new GameObject("Hull");
        hull.transform.position = new Vector3(10f, 0f, 0f);
        GameObject door = new GameObject("Door");
        door.transform.parent = hull.transform;
        door.transform.localPosition = new Vector3(1f, 0f, 0f);
        TweensAction tweens = door.AddComponent<TweensAction>();
        tweens.m_OnStart = true;
        // The scale waits 0.5 and then runs 0.5, ending at 1.0, before the check at 1.2.
        tweens.m_TweenProperties.Add(new AutoTweenProperties() { m_Action = TweenAction.ScaleX, m_TargetVector = new Vector3(2f, 2f, 2f), m_Time = 0.5f, m_Delay = 0.5f });
        // A local move by (0,1,0) from local (1,0,0) ends at (1,1,0), whatever the parent's x of
        // 10.
        tweens.m_TweenProperties.Add(new AutoTweenProperties() { m_Action = TweenAction.MoveLocalX, m_TargetVector = new Vector3(0f, 1f, 0f), m_Time = 0.5f });

        Engine.Seconds(1.2f);
        Assert.True(Vector3.Distance(new Vector3(2f, 2f, 2f), door.transform.localScale) < 0.001f);
        Assert.True(Vector3.Distance(new Vector3(1f, 1f, 0f), door.transform.localPosition) < 0.001f);
        Engine.Reset();
        Events.Update();
    }
}

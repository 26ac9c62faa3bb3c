// Job 14: each micro-game built as its micro scene would hold it, opened on the ship by the micro
// loader for Albert and Baxter as MicroAction opens one, and played to its end.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MicroGameTests
{
    /// <summary>
    /// Boots the ship (characters, level, interface, singletons) with its micro loader; returns the
    /// list the micros' end states go to.
    /// </summary>
    static List<UsedState> Boot()
    {
        Play.Boot("Ship");
        new GameObject("MicroLoader").AddComponent<MicroLoader>();
        return new List<UsedState>();
    }

    /// <summary>
    /// Opens a micro scene whose root holds the Micro and what a_Build adds, shown to both
    /// characters; each end state is added to r_Ends.
    /// </summary>
    static T Open<T>(Func<GameObject, T> a_Build, List<UsedState> r_Ends)
    {
        T game = default(T);
        SceneManager.Register("TestMicro", () =>
        {
            GameObject root = new GameObject("Micro");
            root.SetActive(false);
            root.AddComponent<Micro>();
            game = a_Build(root);
            root.SetActive(true);
        });
        MicroLoader.Instance.Load("TestMicro", m => m.Show(Level.Instance.GetCharacters(Identity.All), Vector2.zero), r_Ends.Add);
        Engine.Frames(3);
        return game;
    }

    static T Part<T>(GameObject a_Parent, string a_Name) where T : Component
    {
        return Assets.Child(a_Parent, a_Name).AddComponent<T>();
    }

    static GameObject Off(GameObject a_Parent, string a_Name)
    {
        GameObject child = Assets.Child(a_Parent, a_Name);
        child.SetActive(false);
        return child;
    }

    /// <summary>
    /// Four top and four bottom dials (each copies its angle into its value, and a dial turned out
    /// of its round wiggles up and back in half a second), three rounds.
    /// </summary>
    static ControlsPuzzle BuildControls(GameObject a_Root)
    {
        ControlsPuzzle puzzle = a_Root.AddComponent<ControlsPuzzle>();
        puzzle.m_OnTimerEndEvent = "Failure";
        AnimationCurve wiggle = new AnimationCurve();
        Assets.Set(wiggle, "m_Curve", new Keyframe[]
        {
            new Keyframe() { time = 0f, value = 0f },
            new Keyframe() { time = 0.25f, value = 1f },
            new Keyframe() { time = 0.5f, value = 0f }
        });
        for (int i = 0; i < 8; i++)
        {
            InputSpawn spawn = Part<InputSpawn>(a_Root, "Spawn" + i);
            spawn.m_Wiggle = wiggle;
            (i < 4 ? puzzle.m_TopSpawns : puzzle.m_BottomSpawns).Add(spawn);
            GameObject dial = Engine.CreatePrefab("Dial" + i);
            dial.AddComponent<ControlsInput>().m_Type = ControlsInputType.COPYANGLE;
            puzzle.m_ControlPrefabs.Add(dial);
        }
        for (int i = 0; i < 3; i++)
        {
            puzzle.m_Lamps.Add(Off(a_Root, "Lamp" + i));
        }
        for (int i = 0; i < 2; i++)
        {
            puzzle.m_Gauges.Add(Part<IProgressBar>(a_Root, "Gauge" + i));
            puzzle.m_GaugeLamps.Add(Off(a_Root, "GaugeLamp" + i));
            puzzle.m_MatchLamps.Add(Off(a_Root, "MatchLamp" + i));
            puzzle.m_MatchPipes.Add(Part<IProgressBar>(a_Root, "MatchPipe" + i));
        }
        puzzle.m_Timer = Part<IProgressBar>(a_Root, "Timer");
        puzzle.m_Target = Part<IProgressBar>(a_Root, "Target");
        puzzle.m_TargetAnimator = puzzle.m_Target.gameObject.AddComponent<Animator>();
        puzzle.m_MatchEffect = Part<ParticleSystem>(a_Root, "MatchEffect");
        puzzle.m_FailureSymbols = Part<GlitchSpawner>(a_Root, "FailureSymbols");
        return puzzle;
    }

    /// <summary>
    /// Turns a dial to the target's symbol.
    /// </summary>
    static void Turn(ControlsPuzzle a_Puzzle, InputSpawn a_Spawn)
    {
        float slot = Mathf.Round(a_Puzzle.m_Target.GetValue() * a_Puzzle.m_SymbolCount);
        a_Spawn.m_Input.transform.SetAngle((slot - 0.2f) / a_Puzzle.m_SymbolCount * 360f);
    }

    [Fact]
    public void TheControlsMatchTheTargetRoundByRoundAndTheTimerFails()
    {
        using (new DataFolder())
        {
            List<UsedState> ends = Boot();
            ControlsPuzzle puzzle = Open(BuildControls, ends);

            // The first round is played on the first top and bottom dials; one gauge is not enough,
            // and meanwhile the timer fills. A match lights a lamp and empties the timer.
            Turn(puzzle, puzzle.m_TopSpawns[0]);
            Engine.Seconds(2.5f);
            Assert.False(puzzle.m_Lamps[0].activeSelf);
            Assert.True(puzzle.m_Timer.GetValue() > 0f);
            Turn(puzzle, puzzle.m_BottomSpawns[0]);
            Engine.Seconds(0.5f);
            Assert.True(puzzle.m_Lamps[0].activeSelf);
            Assert.Equal(0f, puzzle.m_Timer.GetValue());

            // Later rounds take other dials: every dial is turned to each new target.
            for (int round = 1; round < 3; round++)
            {
                puzzle.m_TopSpawns.ForEach(s => Turn(puzzle, s));
                puzzle.m_BottomSpawns.ForEach(s => Turn(puzzle, s));
                Engine.Seconds(0.5f);
            }
            Assert.Equal(new List<UsedState> { UsedState.Success }, ends);

            // Untouched, the timer fills in 20 seconds and fails the puzzle.
            Open(BuildControls, ends);
            Engine.Seconds(19f);
            Assert.Single(ends);
            Engine.Seconds(2f);
            Assert.Equal(new List<UsedState> { UsedState.Success, UsedState.Failure }, ends);
        }
    }

    /// <summary>
    /// The controls on a root of their own, which stays when they succeed: a dial turned out of its
    /// round wiggles for its curve's time, so it wiggles again a second later; with every lamp lit,
    /// the gauges still held on the target send success once.
    /// </summary>
    [Fact]
    public void AnIdleDialWigglesForItsCurveAndTheLitControlsSucceedOnce()
    {
        using (new DataFolder())
        {
            Boot();
            GameObject root = new GameObject("Controls");
            root.SetActive(false);
            ControlsPuzzle puzzle = BuildControls(root);
            Recorder recorder = root.AddComponent<Recorder>();
            root.SetActive(true);
            Engine.Seconds(2.5f);

            // Settled, the second top dial (the first round takes the first ones) is turned.
            Transform idle = puzzle.m_TopSpawns[1].m_Input.transform;
            idle.SetAngle(90f);
            Engine.Seconds(0.25f);
            Assert.True(idle.localPosition.y > 0.5f);
            Engine.Seconds(0.5f);
            Assert.Equal(0f, idle.localPosition.y);
            idle.SetAngle(180f);
            Engine.Seconds(0.25f);
            Assert.True(idle.localPosition.y > 0.5f);

            for (int round = 0; round < 3; round++)
            {
                puzzle.m_TopSpawns.ForEach(s => Turn(puzzle, s));
                puzzle.m_BottomSpawns.ForEach(s => Turn(puzzle, s));
                Engine.Seconds(0.5f);
            }
            // A second later the gauges still match the last target.
            Engine.Seconds(1f);
            Assert.Equal(new List<string> { "ShowAll", "Success" }, recorder.m_Received);
        }
    }

    /// <summary>
    /// The order is milky tea with one sugar; pouring, milk and sugar add to the description, and
    /// serving checks it. Two sugar cubes wait on the tray.
    /// </summary>
    static Tea BuildTea(GameObject a_Root)
    {
        Tea tea = a_Root.AddComponent<Tea>();
        tea.m_Description = a_Root.AddComponent<MultiDescription>();
        TextMesh description = Part<TextMesh>(a_Root, "Description");
        TextMesh drink = Part<TextMesh>(a_Root, "Drink");
        Assets.Set(tea.m_Description, "m_DescText", description);
        Assets.Set(tea.m_Description, "m_DrinkText", drink);
        Assets.Set(tea.m_Description, "m_DescObject", description.gameObject);
        Assets.Set(tea.m_Description, "m_DrinkObject", drink.gameObject);
        tea.m_Description.m_SolutionText = Part<TextMesh>(a_Root, "Solution");
        Add(a_Root, "Pour", DescriptionType.TEA);
        Add(a_Root, "Milk", DescriptionType.MILK);
        Add(a_Root, "Sugar", DescriptionType.SUGAR);

        tea.m_Solution = a_Root.AddComponent<MultiDescriptionSolution>();
        tea.m_Solution.m_OnEvent = "Serve";
        tea.m_Solution.m_MatchEvent = "Success";
        tea.m_Solution.m_MultiDescription = tea.m_Description;
        MultiDescriptionSuccess milkyTea = new MultiDescriptionSuccess() { m_Name = "Milky tea, one sugar" };
        milkyTea.m_State.Add(new SuccessMatch() { m_Type = DescriptionType.TEA, m_Value = 2 });
        milkyTea.m_State.Add(new SuccessMatch() { m_Type = DescriptionType.MILK, m_Value = 1 });
        milkyTea.m_State.Add(new SuccessMatch() { m_Type = DescriptionType.SUGAR, m_Value = 1 });
        tea.m_Solution.m_SuccessOptions.Add(milkyTea);

        tea.m_WatchObjects = Assets.Child(a_Root, "Tray").transform;
        Assets.Child(tea.m_WatchObjects.gameObject, "Cup");
        Assets.Child(tea.m_WatchObjects.gameObject, "SugarBYNAME 1");
        Assets.Child(tea.m_WatchObjects.gameObject, "SugarBYNAME 2");
        tea.m_Animator = a_Root.AddComponent<Animator>();
        return tea;
    }

    static void Add(GameObject a_Root, string a_Event, DescriptionType a_Type)
    {
        MultiDescriptionAction action = a_Root.AddComponent<MultiDescriptionAction>();
        action.m_OnEvent = a_Event;
        action.m_Type = a_Type;
        action.m_Increment = 1;
    }

    static void Send(Component a_Game, string a_Event)
    {
        Events.Send(a_Game.gameObject, a_Event, a_Game.gameObject);
        Engine.Frames(2);
    }

    static void DropSugar(Tea a_Tea, string a_Name)
    {
        a_Tea.m_WatchObjects.Find(a_Name).SetParent(a_Tea.m_WatchObjects.Find("Cup"));
        Send(a_Tea, "Sugar");
    }

    [Fact]
    public void TeaIsServedWhenTheBrewMatchesTheOrderAndCancelsWhenTheSugarRunsOut()
    {
        using (new DataFolder())
        {
            List<UsedState> ends = Boot();
            Tea tea = Open(BuildTea, ends);
            Assert.Equal("· Any temperature\n· One sugar\n· With milk\n", tea.m_Description.m_SolutionText.text);

            // Hot water alone is not the order.
            Send(tea, "Pour");
            Send(tea, "Serve");
            Assert.False(tea.m_Animator.GetBool("IsReady"));
            Assert.Empty(ends);

            Send(tea, "Pour");
            Send(tea, "Milk");
            DropSugar(tea, "SugarBYNAME 1");
            Assert.True(tea.m_Animator.GetBool("IsReady"));
            Assert.Equal("A cup of cold milky tea with one sugar", tea.transform.Find("Description").GetComponent<TextMesh>().text);
            Send(tea, "Serve");
            Assert.Equal(new List<UsedState> { UsedState.Success }, ends);

            // Left unsolved the water cools a step every 12 seconds; with every cube dropped and
            // the brew still wrong, the micro cancels so it can start afresh.
            tea = Open(BuildTea, ends);
            Engine.Seconds(12.5f);
            Assert.Equal(0, tea.m_Description.GetValue(DescriptionType.TEMP));
            DropSugar(tea, "SugarBYNAME 1");
            Assert.Single(ends);
            DropSugar(tea, "SugarBYNAME 2");
            Assert.Equal(new List<UsedState> { UsedState.Success, UsedState.Cancel }, ends);
        }
    }

    /// <summary>
    /// a_Levers levers worth 1, 2, 4 and so on (in the chest's shuffled order); their sum must
    /// match the target.
    /// </summary>
    static MicroChest BuildChest(GameObject a_Root, int a_Levers)
    {
        MicroChest chest = a_Root.AddComponent<MicroChest>();
        chest.m_Target.Add(Part<IProgressBar>(a_Root, "Target"));
        chest.m_Current = Part<IProgressBar>(a_Root, "Current");
        chest.m_TargetLamp = Assets.Child(a_Root, "TargetLamp");
        chest.m_SendMatchEvent = "Success";
        for (int i = 0; i < a_Levers; i++)
        {
            chest.m_Values.Add(Off(a_Root, "Lever" + i));
        }
        return chest;
    }

    [Fact]
    public void TheChestOpensWhenTheLeversAddUpToTheTarget()
    {
        using (new DataFolder())
        {
            List<UsedState> ends = Boot();
            MicroChest chest = Open(r => BuildChest(r, 5), ends);
            // The target sums three or four levers, never the top one.
            int target = Mathf.RoundToInt(chest.m_Target[0].GetValue() * 31);
            Assert.InRange(target, 7, 15);

            chest.m_Values.ForEach(v => v.SetActive(true));
            Engine.Frames(2);
            Assert.Empty(ends);

            for (int i = 0; i < 5; i++)
            {
                chest.m_Values[i].SetActive((target >> i & 1) == 1);
            }
            Engine.Frames(2);
            Assert.Equal(chest.m_Target[0].GetValue(), chest.m_Current.GetValue());
            Assert.Equal(new List<UsedState> { UsedState.Success }, ends);

            // Four levers leave three below the top one, and the target sums all three; this
            // seed rolls for four terms.
            UnityEngine.Random.InitState(5);
            chest = Open(r => BuildChest(r, 4), ends);
            Assert.Equal(7f / 15f, chest.m_Target[0].GetValue());
            for (int i = 0; i < 4; i++)
            {
                chest.m_Values[i].SetActive(i < 3);
            }
            Engine.Frames(2);
            Assert.Equal(new List<UsedState> { UsedState.Success, UsedState.Success }, ends);
        }
    }

    /// <summary>
    /// A pump under Albert's pointer: pushed to the top it completes the connections; let go, it
    /// sinks back and they drain.
    /// </summary>
    static Connections BuildConnections(GameObject a_Root)
    {
        Connections connections = a_Root.AddComponent<Connections>();
        GameObject complete = Off(a_Root, "Complete");
        Assets.Set(connections, "m_Micro", a_Root.GetComponent<Micro>());
        Assets.Set(connections, "m_WatchForComplete", complete);
        Assets.Set(connections, "m_Confirmation", Off(a_Root, "Confirmation"));

        GameObject handle = Assets.Child(a_Root, "Pump");
        handle.transform.localPosition = new Vector3(-0.5f, 0f, 0f);
        handle.AddComponent<BoxCollider2D>().size = new Vector2(1f, 2f);
        MicroObjectPump pump = handle.AddComponent<MicroObjectPump>();
        pump.m_UseColliderAsSelection = true;
        pump.m_LocalAxis = Vector2.up;
        pump.m_PumpDistance = 0.5f;
        pump.m_DefaultPosition = -1f;
        pump.m_ResetPosition = true;
        pump.m_PumpEvents.Add(new MicroObjectPumpEvent() { m_Value = 0.95f, m_Event = "Full" });
        pump.m_PumpEvents.Add(new MicroObjectPumpEvent() { m_Value = 0.5f, m_Event = "Low" });
        foreach (bool full in new bool[] { true, false })
        {
            ActivateAction activate = handle.AddComponent<ActivateAction>();
            activate.m_OnEvent = full ? "Full" : "Low";
            activate.m_Target = complete;
            activate.m_SetActive = full;
        }
        return connections;
    }

    [Fact]
    public void PumpingCompletesTheConnectionsWhichCannotBeCancelledUntilTheyDrain()
    {
        using (new DataFolder())
        {
            List<UsedState> ends = Boot();
            // Albert joins with the keyboard's left half.
            Play.Press(KeyCode.Space);
            Connections connections = Open(BuildConnections, ends);
            GameObject confirmation = connections.transform.Find("Confirmation").gameObject;

            // Albert grabs the pump and pushes it up.
            Input.SetKey(KeyCode.Space, true);
            Input.SetKey(KeyCode.W, true);
            Engine.Seconds(1.5f);
            Input.SetKey(KeyCode.W, false);
            Assert.True(confirmation.activeSelf);
            Assert.True(GameState.Instance.IsActionDataTrue(Connections.ConnectionsCompletePersistence));
            Play.Press(KeyCode.Q);
            Assert.Empty(ends);

            // Let go, the pump sinks back: the confirmation goes and the back key cancels again.
            Input.SetKey(KeyCode.Space, false);
            Engine.Seconds(1.5f);
            Assert.False(confirmation.activeSelf);
            Play.Press(KeyCode.Q);
            Assert.Equal(new List<UsedState> { UsedState.Cancel }, ends);
        }
    }
}

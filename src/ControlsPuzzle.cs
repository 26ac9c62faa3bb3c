/*
 * Runs a matching puzzle. Start shuffles the control prefabs and spawns one control at each spawn
 * point, builds a play order for each row, and picks the first pair of active inputs: one from the
 * top row and one from the bottom row. Each frame, Update copies those two inputs' values into the
 * two gauges and counts how long both gauges sit on the same quantised step as the target; holding
 * long enough calls Match. Match lights the next lamp, resets the timer and picks a new pair.
 * Meanwhile the timer bar climbs in steps unless input is raising it, and firing m_OnTimerEndEvent
 * happens when it reaches 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class ControlsPuzzle : MonoBehaviour {
    public List<InputSpawn> m_TopSpawns = new List<InputSpawn>();
    public List<InputSpawn> m_BottomSpawns = new List<InputSpawn>();
    public List<GameObject> m_ControlPrefabs = new List<GameObject>();
    public List<GameObject> m_Lamps = new List<GameObject>();
    public List<GameObject> m_GaugeLamps = new List<GameObject>();
    public List<GameObject> m_MatchLamps = new List<GameObject>();
    public List<IProgressBar> m_MatchPipes = new List<IProgressBar>();
    public List<IProgressBar> m_Gauges = new List<IProgressBar>();
    public IProgressBar m_Timer;
    public GameObject m_OnTimerEndTarget;
    public string m_OnTimerEndEvent = string.Empty;
    /// <summary>
    /// x is the seconds to fill the timer with no matches made, y the seconds once m_Completed
    /// reaches m_Lamps.Count - 2; Update lerps between them.
    /// </summary>
    public Vector2 m_TimeLimit = new Vector2(20f, 4f);
    public float m_DropTime = 2f;
    public float m_DropDangerTime = 0.1f;
    public SoundProperties m_DropSound;
    public SoundProperties m_ReelSound;
    public float m_MatchTime = 0.4f;
    public IProgressBar m_Target;
    public UnityEngine.Animator m_TargetAnimator;
    public string m_SuccessEvent = "Success";
    public UnityEngine.ParticleSystem m_MatchEffect;
    public string m_ShowAllEvent = "ShowAll";
    public GlitchSpawner m_FailureSymbols;
    /// <summary>
    /// Number of steps that the target and gauge values are rounded to before they are compared,
    /// and the lower bound 1/m_SymbolCount of each random target.
    /// </summary>
    public int m_SymbolCount = 9;

    List<ControlsInput> m_Inputs = new List<ControlsInput>();
    List<ControlsInput> m_ActiveInputs = new List<ControlsInput>();

    List<int> m_TopOrder = new List<int>();
    List<int> m_BottomOrder = new List<int>();

    int m_Completed;
    float m_Time;
    float m_DropTimeElapsed;
    bool IsFinished { get { return m_Completed >= m_Lamps.Count; } }

    /// <summary>
    /// Spawns per row; the bottom row takes prefabs from this offset, so top uses prefab indices
    /// 0..3 and bottom uses 4..7.
    /// </summary>
    int m_InputCount = 4;

    SoundSource m_ReelSource;
    bool m_IsReeling;

    void Start() {
        if (m_TopSpawns.Count != m_InputCount || m_BottomSpawns.Count != m_InputCount) {
            Debug.LogError("Controls puzzle must have eight spawn locations.", this);
        }
        if (m_ControlPrefabs.Count < m_TopSpawns.Count + m_BottomSpawns.Count) {
            Debug.LogError("ConrolsPuzzle must have more prefabs than spawn locations.", this);
        }

        // Shuffling before both SpawnPrefabs calls gives every spawn a different random prefab,
        // since the rows read disjoint index ranges.
        Helpers.Shuffle(m_ControlPrefabs, false);
        SpawnPrefabs(m_TopSpawns, 0);
        SpawnPrefabs(m_BottomSpawns, m_InputCount);

        // Spawn index 0 stays first and 1..3 are shuffled after it, so the first round always uses
        // spawn 0 of each row; PickInputs indexes these lists by m_Completed.
        m_TopOrder = new List<int>() { 1, 2, 3 };
        Helpers.Shuffle(m_TopOrder, false);
        m_TopOrder.Insert(0, 0);
        m_BottomOrder = new List<int>() { 1, 2, 3 };
        Helpers.Shuffle(m_BottomOrder, false);
        m_BottomOrder.Insert(0, 0);

        if (m_Gauges.Count != 2) {
            Debug.LogError("ControlsPuzzle must have two gauges.", this);
        }
        if (m_Inputs.Count < 2) {
            Debug.LogError("ControlsPuzzle must have at least two inputs.", this);
        }

        PickInputs();
    }

    void SpawnPrefabs(List<InputSpawn> a_Spawns, int a_OffsetPrefabIndex) {
        for (int i = 0; i < a_Spawns.Count; ++i) {
            // Prefab index is the row offset plus the spawn index.
            var go = Instantiate(m_ControlPrefabs[i + a_OffsetPrefabIndex], a_Spawns[i].transform.position, a_Spawns[i].transform.rotation);
            var input = go.GetComponentInChildren<ControlsInput>();
            if (input) {
                input.m_SpawnRecord = a_Spawns[i];
                a_Spawns[i].m_Input = input;
                m_Inputs.Add(input);
                // Linking the spawn and input both ways lets Update reach the spawn from an idle
                // input (Wiggle) and PickInputs reach the input from a spawn.
                go.transform.parent = a_Spawns[i].transform;
            }
            else {
                Debug.LogError("Could not find ControlsInput in prefab.", m_ControlPrefabs[i + a_OffsetPrefabIndex]);
            }
        }
    }

    void PickInputs() {
        Helpers.Shuffle(m_Inputs, false);
        m_ActiveInputs.Clear();

        // Position in m_ActiveInputs is the gauge index in Update: the top-row input drives gauge
        // 0 and the bottom-row input drives gauge 1.
        m_ActiveInputs.Add(m_TopSpawns[m_TopOrder[m_Completed]].m_Input);
        m_ActiveInputs.Add(m_BottomSpawns[m_BottomOrder[m_Completed]].m_Input);

        // New target each round; IsProgressEqual later compares it after rounding to m_SymbolCount
        // steps.
        m_Target.SetValue(Dice.Range(1f / m_SymbolCount, 1f, true), false);
        m_TargetAnimator.SetTrigger("Flip");
    }

    void Update() {
        if (m_Timer && !IsFinished) {
            if (m_Timer.GetValue(true) > m_Timer.GetValue(false)) { // There's positive growth from input, don't drop.
                m_IsReeling = true;
            }
            else {
                // Stops the reel sound that Match started once input no longer pushes the timer
                // up.
                if (m_IsReeling && m_ReelSource) {
                    m_ReelSource.Stop(0f);
                    m_IsReeling = false;
                    m_ReelSource = null;
                }
                m_DropTimeElapsed += GameTime.delta;

                // Drops happen in steps of m_DropTime rather than every frame, each followed by
                // the drop sound.
                if (m_DropTimeElapsed > m_DropTime) {
                    m_DropTimeElapsed = 0;
                    // Example with defaults and six lamps: at 0 completed the fill time is 20 s,
                    // so 0.05 per second and 0.1 per 2 s drop; at 4 completed it is 4 s, so each
                    // drop adds 0.5. Mathf.Lerp clamps, so later rounds stay at y.
                    var dropAmount = 1f / Mathf.Lerp(m_TimeLimit.x, m_TimeLimit.y, (float)m_Completed / (m_Lamps.Count - 2));

                    // Value before the drop, so the event below fires only on the drop that
                    // crosses 1.
                    var timerValue = m_Timer.GetValue(false);
                    m_Timer.SetValue(m_Timer.GetValue(false) + dropAmount * m_DropTime, false);

                    if (m_DropSound) {
                        m_DropSound.Play(SoundOrigin.Micro, 0f);
                    }

                    if (timerValue < 1f && m_Timer.GetValue(false) >= 1f) {
                        Events.Send(gameObject, m_OnTimerEndEvent, m_OnTimerEndTarget ? m_OnTimerEndTarget : gameObject);
                    }
                }

                // InverseLerp maps a timer of 1 to 0 and 1 - m_DropDangerTime to 1; with 0.1, a
                // value of 0.95 gives 0.5. The symbols show only above 0.9, denser as it nears 1.
                var failureBlend = Mathf.InverseLerp(1, 1 - m_DropDangerTime, m_Timer.GetValue(false));
                m_FailureSymbols.gameObject.SetActive(failureBlend < 1f);
                m_FailureSymbols.m_RectSpawnTime = failureBlend;
            }
        }

        for(int i = 0; i < m_Inputs.Count; ++i) {
            var input = m_Inputs[i];
            var gaugeIndex = m_ActiveInputs.IndexOf(input);
            if (gaugeIndex != -1) {
                // The gauge lamp lights only while the value is rising or level and SetValue
                // reports a change.
                var onLampActive = input.Value >= m_Gauges[gaugeIndex].GetValue(false);
                var isChanged = m_Gauges[gaugeIndex].SetValue(input.Value, false);
                m_GaugeLamps[gaugeIndex].SetActiveT(onLampActive && isChanged);
            }
            else if (input.Increment > 0) {
                input.m_SpawnRecord.Wiggle();
            }
        }

        // Both gauges must match on the same frames, until all lamps are lit. Any frame with a
        // mismatch resets the hold time.
        if (!IsFinished && IsProgressEqual(m_Target, m_Gauges[0]) && IsProgressEqual(m_Target, m_Gauges[1])) {
            // Hold time accumulates only on consecutive matching frames.
            m_Time += GameTime.delta;
            if (m_Time > m_MatchTime) {
                Match();
            }
        } else {
            m_Time = 0;
        }

        // Each match lamp and pipe reads m_Gauges at the same index, so these lists must not be
        // longer than the gauges.
        for(int i = 0; i < m_MatchLamps.Count; ++i) {
            var isMatch = IsProgressEqual(m_Target, m_Gauges[i]);
            m_MatchLamps[i].SetActiveT(isMatch);
            m_MatchPipes[i].SetValue(isMatch ? 1f : 0f, false);
        }
    }

    bool IsProgressEqual(IProgressBar a, IProgressBar b) {
        // Values match when they round to the same step; with 9 symbols, 0.4 (3.6) and 0.48 (4.32)
        // both give 4, while 0.6 (5.4) gives 5.
        return Mathf.RoundToInt(a.GetValue(true) * m_SymbolCount) == Mathf.RoundToInt(b.GetValue(true) * m_SymbolCount);
    }

    void Match() {
        // Guards the lamp index.
        if (m_Completed < m_Lamps.Count) {
            m_Lamps[m_Completed].SetActiveT(true);
        }
        // Sends the index of the match before the increment below.
        DeepSingleton<Analytics>.Instance.SendDesignMessage(Analytics.AssembleEventID(EventCategory.MICRO, MicroCategory.CONTROLS), m_Completed.ToString());
        
        m_GaugeLamps.ForEach(l => l.SetActiveT(false));
        if (m_ReelSound) {
            m_ReelSource = m_ReelSound.Play(SoundOrigin.Micro, 0f);
        }

        // Reset values
        m_Time = 0;
        // Every match empties the timer bar.
        m_Timer.SetValue(0f, false);
        m_Completed++;

        // The new pair is not picked after the last lamp.
        if (!IsFinished) {
            PickInputs();
        }

        // Only after the first match do the spawns settle and the ShowAll event go out.
        if (m_Completed == 1) {
            m_BottomSpawns.ForEach(s => s.WaitSettle());
            m_TopSpawns.ForEach(s => s.WaitSettle());
            Events.Send(gameObject, m_ShowAllEvent, gameObject);
        }

        m_MatchEffect.Play();
        if (IsFinished) {
            Events.Send(gameObject, m_SuccessEvent, gameObject);
        }
    }
}

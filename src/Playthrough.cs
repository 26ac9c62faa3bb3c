/*
 * Drives a complete scripted run of the game by feeding simulated input in place of a player. A
 * director coroutine runs the menu, setup and story sequences in a fixed order. Each sequence
 * waits on scene objects, game regions or useable events before the next one begins, and the
 * application quits once all of them finish. Sequences press keys by adding and removing KeyCodes
 * in a shared down list and steer Albert's pointer by writing axis values. GetKey, GetKeyDown,
 * GetKeyUp and GetAxisRaw expose that state, and Update snapshots the list each frame for edge
 * detection. Progress, plus any logged errors, exceptions or asserts, is appended with timestamps
 * to a text file under the persistent data path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class Playthrough : DeepSingleton<Playthrough>
{
    /// <summary>
    /// Shorthands used throughout: A (Albert) does the walking, pointing and most clicks, while B
    /// (Baxter) mostly clicks through menus.
    /// </summary>
    private static Identity A = Identity.Albert;
    private static Identity B = Identity.Baxter;

    /// <summary>
    /// Key that each identity's primary press maps to; PrimaryDown, PrimaryUp, PressPrimary and
    /// HoldPrimary all look up here, so an identity missing from this map would throw
    /// KeyNotFoundException.
    /// </summary>
    private static Dictionary<Identity, KeyCode> m_Primary = new Dictionary<Identity, KeyCode>
    {
        { Identity.Albert, KeyCode.Mouse0 },
        { Identity.Baxter, KeyCode.Space }
    };

    /// <summary>
    /// Back key per identity, used by PressBack after the settings menu, after the newspaper and at
    /// the start of each give-up.
    /// </summary>
    private static Dictionary<Identity, KeyCode> m_Back = new Dictionary<Identity, KeyCode>
    {
        { Identity.Albert, KeyCode.Mouse1 },
        { Identity.Baxter, KeyCode.Backspace }
    };

    /// <summary>
    /// Maps a weakened PuzzleSection's GameObject name to the Useable that opens its puzzle;
    /// SeqBobTheBuilder handles Octopus and Kraken separately and treats any other name not in this
    /// map as an error.
    /// </summary>
    private static Dictionary<string, string> m_SectionUseables = new Dictionary<string, string>
    {
        { "Gravity", "Weak Gravity" },
        { "Controls", "Weak Panel" },
        { "Water", "Weak Pipes" },
        { "Mining", "Enter EVA" }
    };

    /// <summary>
    /// Seconds to wait after a GameRegion change is detected before acting in the new region.
    /// </summary>
    private static float RegionChangeTime = 10f;
    /// <summary>
    /// Seconds allowed for a scene or screen transition such as a load, a give-up or an accept to
    /// settle.
    /// </summary>
    private static float SceneChangeTime = 5f;
    /// <summary>
    /// How long primary is held on a useable in UseUseable to trigger a use.
    /// </summary>
    private static float UseTime = 1.6f;
    /// <summary>
    /// Snapshot of m_KeysDown taken at the end of each Update; comparing the two lists gives
    /// GetKeyDown and GetKeyUp their one-frame edges.
    /// </summary>
    private static List<KeyCode> m_LastKeysDown = new List<KeyCode>();
    /// <summary>
    /// Simulated keys currently held. This is a List, not a set: Remove drops only the first match,
    /// so a key added twice needs two removes before it reads as released.
    /// </summary>
    private static List<KeyCode> m_KeysDown = new List<KeyCode>();
    /// <summary>
    /// Simulated axis values by axis name; only the two Mouse1Axis entries are ever written, and
    /// unset names read as 0 through GetAxisRaw.
    /// </summary>
    private static Dictionary<string, float> m_Axis = new Dictionary<string, float>();
    /// <summary>
    /// Distance in world units at which PointerTo treats the pointer as on target.
    /// </summary>
    private static float m_PointerEpsilon = 0.05f;

    /// <summary>
    /// Set by the OnUseOrRequire handler and cleared by UseUseable before it subscribes, so it
    /// tells whether the current useable has fired.
    /// </summary>
    private bool m_IsUseOrRequire = false;
    private Fsm m_Sequencer = new Fsm();
    private bool m_Debug = true; // Enable this to see voluminous debug spew.
    /// <summary>
    /// Longest step MoveToPosition clicks at once; longer path legs are split into steps of this
    /// length.
    /// </summary>
    private float m_MaxMoveSectionLength = 2f;

    /// <summary>
    /// Entry point that resets saved game persistence and the log file, then starts the director.
    /// Removing the log handler before adding it keeps repeated Run calls from registering it
    /// twice.
    /// </summary>
    public void Run()
    {
        DeepSingleton<GameState>.Instance.ClearPersistence(false);
        ClearLog();
        Application.logMessageReceived -= LogMessageReceived;
        Application.logMessageReceived += LogMessageReceived;
        StartCoroutine(PlaythroughDirector());
    }

    /// <summary>
    /// The sequencer is ticked first, then the held keys are copied into the last-frame list. A key
    /// added by a coroutine after this copy counts as newly down until the next Update copies it
    /// again.
    /// </summary>
    private void Update()
    {
        m_Sequencer.Update();
        m_LastKeysDown.Clear();
        m_LastKeysDown.AddRange(m_KeysDown);
    }

    /// <summary>
    /// Runs each sequence to completion in order; a yielded IEnumerator runs as a nested coroutine,
    /// so no step starts until the previous one returns. A sequence that never finishes stalls the
    /// run before the success line and the quit.
    /// </summary>
    private IEnumerator PlaythroughDirector()
    {
        // Menu Open
        yield return SeqOpenMenu();

        // Navigate to Song
        yield return NavToMenu(2, true);

        // Configuration
        yield return SeqSetup();

        // Navigate to Start
        yield return NavToMenu(1, false);

        // Start
        yield return SeqStart();

        // Run
        yield return new WaitForSeconds(SceneChangeTime);
        // Story sequences; each one expects to start where the previous one left the characters
        // and the region.
        yield return SeqFishing();
        yield return SeqMapChest();
        yield return SeqGate();
        yield return SeqLift();
        yield return SeqCastoff();
        yield return SeqBobTheBuilder();
        yield return SeqKraken();
        yield return SeqMars();

        Log("Playthrough finished with success.");
        Application.Quit();
    }

    /// <summary>
    /// Presses Baxter's primary every two seconds until MainMenu.Selected is no longer -1.
    /// </summary>
    private IEnumerator SeqOpenMenu()
    {
        Log("Opening Menu");
        yield return new WaitForSeconds(1f);

        while (FindObjectOfType<MainMenu>().Selected == -1)
        {
            yield return new WaitForSeconds(2f);
            yield return PressPrimary(B);
        }

        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// On each option, presses Baxter's primary a random number of times, then moves with an arrow
    /// key to the next option, so every option ends in a random state; the resulting Configuration
    /// values are then logged. YPositive sends the down arrow (see KeyDirectionDown).
    /// </summary>
    private IEnumerator SeqSetup()
    {
        Log("Randomizing Configuration");

        yield return ClickRandom(1, 5);
        yield return KeyDirection(Axis.YPositive);
        yield return ClickRandom(1, 5);
        yield return KeyDirection(Axis.YPositive);
            // Resolution
        yield return ClickRandom(1, 20);
        yield return KeyDirection(Axis.XPositive);
        yield return ClickRandom(1, 5);
        yield return KeyDirection(Axis.YPositive);
        yield return ClickRandom(1, 20);
        yield return new WaitForSeconds(2f);

        Log(string.Format(
            "Configuration is Sound:{0} Music:{1} Language:{2} Fullscreen:{3} Resolution:{4}",
            DeepSingleton<Configuration>.Instance.SoundEnabled,
            DeepSingleton<Configuration>.Instance.MusicEnabled,
            DeepSingleton<Configuration>.Instance.LanguageCode,
            DeepSingleton<Configuration>.Instance.IsFullscreen,
            Screen.currentResolution.ToString()));

        // Presses Albert's back key once the values are logged.
        yield return PressBack(A);
        yield return null;
    }

    /// <summary>
    /// Holds Baxter's primary for three seconds, then both primaries together for three more. It
    /// then waits for GameState.GameRegion to reach Introduction, plus the region settle time.
    /// </summary>
    private IEnumerator SeqStart()
    {
        Log("Starting Singleplayer");
        yield return HoldPrimary(B, 3f);
        PrimaryDown(A);
        PrimaryDown(B);
        yield return new WaitForSeconds(3f);
        PrimaryUp(A);
        PrimaryUp(B);

        while (DeepSingleton<GameState>.Instance.GameRegion != GameRegion.Introduction)
        {
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(RegionChangeTime);
    }

    /// <summary>
    /// Each puzzle is opened, given up, then completed by sending its success event directly rather
    /// than by solving it.
    /// </summary>
    private IEnumerator SeqMapChest()
    {
        yield return UseUseable("Commode");
        yield return Giveup();
        yield return SuccessUseable("Commode");
        yield return UseUseable("Chest");
        yield return Giveup();
        yield return SuccessUseable("Chest");
    }

    /// <summary>
    /// Fishing skips the save/load test; after the give-up and forced success, Albert is handed a
    /// Key resource before using the door.
    /// </summary>
    private IEnumerator SeqFishing()
    {
        // Fishing
        yield return UseUseable("FishingRod");
        yield return UseUseable("Fishing", true);
        yield return Giveup();
        yield return SuccessUseable("Fishing");
        yield return GiveResource(A, Resource.Type.Key);
        yield return UseUseable("Door");
    }

    /// <summary>
    /// The powered connections puzzle follows Power. The newspaper view is closed with back after
    /// the scene wait. The gate goes through its Accept tab instead of a give-up, and
    /// SuccessUseable only warns if Gate is not found.
    /// </summary>
    private IEnumerator SeqGate()
    {
        // Gate
        yield return UseUseable("Power");
        yield return UseUseable("ConnectionsPowered");
        yield return Giveup();
        yield return SuccessUseable("ConnectionsPowered");
        yield return UseUseable("Newspaper");
        yield return new WaitForSeconds(SceneChangeTime);
        yield return PressBack(A);
        yield return UseUseable("Gate");
        yield return Accept();
        yield return SuccessUseable("Gate");
    }

    /// <summary>
    /// While anyone is using the winch, alternates once a second between two strokes: pointer axis
    /// up with Albert's primary then pressed and Baxter's released, and pointer axis down with
    /// Albert's released and Baxter's pressed.
    /// </summary>
    private IEnumerator SeqLift()
    {
        // Lift
        yield return UseUseable("Winch");
        Useable winch = FindUseable("Winch");

        while (winch.Using.Count > 0)
        {
            MouseAxisDirection(Vector2.up);
            yield return new WaitForSeconds(1f);
            PrimaryDown(A);
            PrimaryUp(B);
            MouseAxisDirection(Vector2.down);
            yield return new WaitForSeconds(1f);
            PrimaryUp(A);
            PrimaryDown(B);
        }
        // The loop always exits after a stroke that left Baxter's key down and Albert's up, so
        // only Baxter's needs releasing.
        PrimaryUp(B);

        Log("Reached top of lift");

        // GameObject.Find returns null for a name not in the scene, so these rope names must match
        // scene objects or the transform access throws.
        Vector3 target = GameObject.Find("Top Debark Rope Bottom Link").transform.position;
        yield return MoveToPosition(Identity.Albert, target);
        yield return new WaitForSeconds(10f);
        target = GameObject.Find("s_s_rope_4").transform.position;
        yield return MoveToPosition(Identity.Albert, target);

        // Reads GameState.Region here, whereas SeqStart reads GameRegion.
        while (DeepSingleton<GameState>.Instance.Region != GameRegion.Ship)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(RegionChangeTime);
    }

    /// <summary>
    /// Walks to the next ship rope, waits 14 seconds in total, then uses Castoff without the
    /// save/load test.
    /// </summary>
    private IEnumerator SeqCastoff()
    {
        Log("Casting off ship");
        var target = GameObject.Find("s_s_rope_5").transform.position;
        yield return MoveToPosition(A, target);
        yield return new WaitForSeconds(10f);
        // Softlock fix
        yield return new WaitForSeconds(4f);
        yield return UseUseable("Castoff", true);
    }

    /// <summary>
    /// Polls for any weakened PuzzleSection every 4 to 8 random seconds and repairs it according to
    /// its name. The loop ends only after the Kraken section, or on an unknown name, which is
    /// logged as an error; with no weakened section it simply waits again.
    /// </summary>
    private IEnumerator SeqBobTheBuilder()
    {
        Log("Fixing weak sections");

        while (true)
        {
            // FirstOrDefault gives null when nothing is weakened, and the Unity bool check below
            // skips that case.
            PuzzleSection section = FindObjectsOfType<PuzzleSection>().FirstOrDefault(s => s.IsWeakened);

            if (section)
            {
                string sectionName = section.name;

                if (sectionName == "Mining")
                {
                    yield return SeqNormalSection(sectionName, true);
                }
                else if (sectionName == "Octopus")
                {
                    yield return SeqOctopusSection(sectionName);
                }
                else if (sectionName == "Kraken")
                {
                    yield return SeqKrakenSection();
                    break;
                }
                else if (m_SectionUseables.ContainsKey(sectionName))
                {
                    yield return SeqNormalSection(sectionName, false);
                }
                else
                {
                    Debug.LogError("SeqBobTheBuilder didn't know what to do with section " + sectionName);
                    break;
                }
            }

            yield return new WaitForSeconds(R(4, 8));
        }
    }

    /// <summary>
    /// Opens the section's useable and makes tea through the teapot and a give-up. It then swaps
    /// Albert's held item for Food, uses the section again, removes the item and calls Fix on the
    /// section directly. Mining passes a_WaitForFinish, so it waits until nobody is using the
    /// useable instead of giving up.
    /// </summary>
    private IEnumerator SeqNormalSection(string a_SectionName, bool a_WaitForFinish)
    {
        Log("Dealing with normal section");

        // Use weak example
        if (m_Debug)
        {
            Debug.Log("SeqNormal use to unlock tea.");
        }
        // Throws KeyNotFoundException for names not in m_SectionUseables; for example, "Water"
        // yields "Weak Pipes", which is used both before and after the tea.
        string useableName = m_SectionUseables[a_SectionName];
        yield return UseUseable(useableName);
        // Perform tea sequence
        if (m_Debug)
        {
            Debug.Log("SeqNormal make tea.");
        }
        yield return UseUseable("Teapot Make");
        yield return Giveup();
        yield return GiveResource(A, Resource.Type.Food);
        // Use tea. Optionally wait for success or cancel.
        if (m_Debug)
        {
            Debug.Log("SeqNormal use and cancel/wait");
        }
        yield return UseUseable(useableName);
        if (a_WaitForFinish)
        {
            Useable useable = FindUseable(useableName);

            while (useable.Using.Count > 0)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            yield return Giveup();
        }
        // Remove item and won section.
        if (m_Debug)
        {
            Debug.Log("SeqNormal remove tea and fix.");
        }
        // Albert's held item is dropped and a short pause follows before the section is marked
        // fixed.
        RemoveResource(A);
        yield return new WaitForSeconds(0.5f);
        FindObjectsOfType<PuzzleSection>().FirstOrDefault(s => s.name == a_SectionName).Fix();
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Walks Albert to the Weak Octopus useable and fixes the section directly without using it.
    /// </summary>
    private IEnumerator SeqOctopusSection(string a_SectionName)
    {
        Log("Dealing with octopus section");

        Vector3 target = FindUseable("Weak Octopus").transform.position;
        yield return MoveToPosition(A, target);
        FindObjectsOfType<PuzzleSection>().FirstOrDefault(s => s.name == a_SectionName).Fix();
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Uses the four kraken setup useables without save tests and holds YNegative (the up arrow)
    /// for four seconds. It then triggers one attack on the Kraken directly, with the Maw's hitbox
    /// and Albert's GameObject.
    /// </summary>
    private IEnumerator SeqKrakenSection()
    {
        Log("Dealing with kraken section");

        yield return UseUseable("s_k_umbrella", true);
        yield return UseUseable("s_k_fight_ready", true);
        yield return UseUseable("s_k_rope", true);
        yield return UseUseable("s_k_fight_ready", true);

        Log("Fighting kraken");

        KeyDirectionDown(Axis.YNegative);
        yield return new WaitForSeconds(4f);
        KeyDirectionUp(Axis.YNegative);

        Hitbox hitbox = FindObjectOfType<Maw>().GetComponentInChildren<Hitbox>();
        Kraken kraken = FindObjectOfType<Kraken>();
        kraken.OnAttacked(hitbox, MonoSingleton<Level>.Instance.GetCharacter(A).gameObject);

        // HACK: There is a condition where the boss is dead after one use so we break on that.
        Character c = MonoSingleton<Level>.Instance.GetCharacter(A);
        // Keeps pressing Albert's primary every two seconds while Albert exists and still has
        // KrakenFightBehaviour; the Unity null check on c also ends the loop once the character is
        // gone.
        while (c && c.HasBehaviour("KrakenFightBehaviour"))
        {
            yield return PressPrimary(A);
            yield return new WaitForSeconds(2f);
            // ISSUE: This works around a bug in Character that causes a null reference.
            c = MonoSingleton<Level>.Instance.GetCharacter(A);
        }

        if (m_Debug)
        {
            Debug.Log("Kraken finished waiting for next scene");
        }

        // Waits for the Kraken region, then the region settle time.
        while (DeepSingleton<GameState>.Instance.Region != GameRegion.Kraken)
        {
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(RegionChangeTime);
    }

    /// <summary>
    /// After a settle delay, walks to Node10, then uses each item followed by its landing useable
    /// in turn, and finally Landing Vehicle Ready. It returns once GameState reports the Mars
    /// region and the settle time has passed.
    /// </summary>
    private IEnumerator SeqKraken()
    {
        Log("Solving stomach");

        yield return new WaitForSeconds(20f);
        yield return MoveToPosition(A, GameObject.Find("Node10").transform.position);
        yield return new WaitForSeconds(5f);
        yield return UseUseable("Spring");
        yield return UseUseable("Landing Spring Rock");
        yield return UseUseable("Rock");
        yield return UseUseable("Landing Spring Rock");
        yield return UseUseable("Phlegm");
        yield return UseUseable("Landing Shoe Phlegm");
        yield return UseUseable("Shoe");
        yield return UseUseable("Landing Shoe Phlegm");
        yield return UseUseable("Landing Vehicle Ready");

        Log("Waiting for explosion");
        while (DeepSingleton<GameState>.Instance.Region != GameRegion.Mars)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(RegionChangeTime);
    }

    /// <summary>
    /// Walks to the picnic and uses Teapot and Rug, each followed by Picnic, then gives up and
    /// forces Picnic's success. The closing 20-second wait runs before the director logs success
    /// and quits.
    /// </summary>
    private IEnumerator SeqMars()
    {
        yield return new WaitForSeconds(15f);
        yield return MoveToPosition(A, FindUseable("Picnic").transform.position);
        yield return UseUseable("Teapot");
        yield return UseUseable("Picnic");
        yield return UseUseable("Rug");
        yield return UseUseable("Picnic");
        yield return Giveup();
        yield return SuccessUseable("Picnic");
        yield return new WaitForSeconds(20f);
    }

    /// <summary>
    /// Steps the main menu one arrow press per second toward a_Index, reading Selected again after
    /// each press; for example, Selected 0 and a_Index 2 gives two right-arrow presses. Opens the
    /// entry with Albert's primary only when a_Open is true.
    /// </summary>
    private IEnumerator NavToMenu(int a_Index, bool a_Open)
    {
        Log("Navigating to Menu " + a_Index);

        var menu = FindObjectOfType<MainMenu>();
        while (menu.Selected != a_Index)
        {
            if (menu.Selected < a_Index)
            {
                yield return KeyDirection(Axis.XPositive);
            }
            else
            {
                yield return KeyDirection(Axis.XNegative);
            }
            
            yield return new WaitForSeconds(1f);
        }

        if (a_Open)
        {
            yield return PressPrimary(A);
        }
    }

    /// <summary>
    /// Waits a second, then clicks Baxter's primary a count of times drawn by R(a_Min, a_Max), half
    /// a second apart.
    /// </summary>
    private IEnumerator ClickRandom(int a_Min, int a_Max)
    {
        yield return new WaitForSeconds(1f);
        int count = R(a_Min, a_Max);
        for (int i = 0; i < count; i++)
        {
            yield return PressPrimary(B);
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Walks Albert to a named useable, dismisses speech and may run a save/load round trip. It
    /// then keeps aiming at the useable and holding primary for UseTime until the useable's
    /// OnUseOrRequire event fires. The event flag is a single instance field, so overlapping calls
    /// would share it.
    /// </summary>
    private IEnumerator UseUseable(string a_Name, bool a_ForceNoSaveTest = false)
    {
        // Load/Save used by practicing speedrunners so I want to check it works!
        bool testLoading = Dice.Value(false) < 0.5f && a_ForceNoSaveTest == false;
        Log("Using Useable " + a_Name + (testLoading ? " (With Load Test)" : string.Empty));

        Useable useable = FindUseable(a_Name);
        Character albert = MonoSingleton<Level>.Instance.GetCharacter(A);
        Vector2 target = useable.SelectionPoint.transform.position;

        // A useable requiring Identity.All needs both characters hovering (count 2), and any other
        // needs one; only Albert is moved here.
        while (useable.Hover.Count < (useable.m_RequireIdentity == Identity.All ? 2 : 1))
        {
            if (m_Debug)
            {
                Debug.Log("UseUseable moving to position.");
            }
            yield return MoveToPosition(A, target);
            yield return new WaitForSeconds(R(1, 4));
        }

        yield return new WaitForSeconds(R(1, 2));

        // Reached only after the loop above has met the hover count, so for Identity.All this
        // passes straight through unless a hover drops during the random wait.
        while (useable.m_RequireIdentity == Identity.All && useable.Hover.Count < 2)
        {
            if (m_Debug)
            {
                Debug.Log("UseUseable waiting for cat.");
            }
            yield return new WaitForSeconds(R(1, 4));
        }

        while (albert.IsSpeaking)
        {
            if (m_Debug)
            {
                Debug.Log("UseUseable dismissing speech.");
            }
            yield return PressPrimary(A);
            yield return new WaitForSeconds(R(1, 4));
        }

        if (testLoading)
        {
            // GameState is a bit sensitive to this operation. Needs 1 second to flush to disk.
            if (m_Debug)
            {
                Debug.Log("UseUseable test loading.");
            }
            DeepSingleton<GameState>.Instance.SaveToPersistence();
            yield return new WaitForSeconds(1f);
            DeepSingleton<GameState>.Instance.LoadFromPersistence(string.Empty);
            yield return new WaitForSeconds(SceneChangeTime);
            // Reenable characters after load.
            yield return PressPrimary(A);
            // Update target because the scene changed.
            useable = FindUseable(a_Name);
            target = useable.SelectionPoint.transform.position;
            // Ensure move after load.
            while (useable.Hover.Count < (useable.m_RequireIdentity == Identity.All ? 2 : 1))
            {
                if (m_Debug)
                {
                    Debug.Log("UseUseable moving to position after load.");
                }
                yield return MoveToPosition(A, target);
                yield return new WaitForSeconds(R(1, 4));
            }
        }

        // The use click aims at the useable's own transform, not the SelectionPoint used for
        // walking; albert is fetched again because a load may have replaced the character.
        target = useable.transform.position;
        albert = MonoSingleton<Level>.Instance.GetCharacter(A);
        // Reset before subscribing so that a use from an earlier call cannot end this loop at
        // once.
        m_IsUseOrRequire = false;
        useable.OnUseOrRequire += OnUseOrRequire;
        while (!m_IsUseOrRequire)
        {
            while (albert.IsSpeaking)
            {
                if (m_Debug)
                {
                    Debug.Log("UseUseable dismissing speech after load.");
                }
                yield return PressPrimary(A);
                yield return new WaitForSeconds(R(1, 4));
            }

            if (m_Debug)
            {
                Debug.Log("UseUseable performing use.");
            }
            yield return PointerTo(A, target);
            yield return HoldPrimary(A, UseTime);
            yield return new WaitForSeconds(R(1, 3));
        }
        // Unsubscribed once the event fires so that later uses of the same useable do not set the
        // flag.
        useable.OnUseOrRequire -= OnUseOrRequire;

        if (m_Debug)
        {
            Debug.Log("UseUseable finished.");
        }
    }

    private void OnUseOrRequire()
    {
        m_IsUseOrRequire = true;
    }

    /// <summary>
    /// Asks Level's pathfinding for floor-and-ladder waypoints, then points and clicks toward each
    /// one in steps of at most m_MaxMoveSectionLength, measuring again from the character after
    /// every frame. For example, a waypoint 5 units away gives a click 2 units along and another
    /// once the character has moved, until the rest is within 2; a final click lands on the
    /// waypoint. An empty path produces no clicks.
    /// </summary>
    private IEnumerator MoveToPosition(Identity a_Identity, Vector2 a_Target)
    {
        Character character = MonoSingleton<Level>.Instance.GetCharacter(a_Identity);

        List<Vector2> points = new List<Vector2>();
        MonoSingleton<Level>.Instance.Pathfinding.FindPath(character.transform.position, a_Target, PathfindingNode.FloorAndLadder, out points);

        foreach (Vector2 point in points)
        {
            Vector2 diff = point - (Vector2)character.transform.position;
            while (diff.magnitude > m_MaxMoveSectionLength)
            {
                Vector2 target = (Vector2)character.transform.position + Helpers.ClampToLength(diff, m_MaxMoveSectionLength);
                yield return PointerTo(a_Identity, target);
                yield return PressPrimary(a_Identity);
                yield return new WaitForEndOfFrame(); // We can spam 1 frame movement updates at position
                diff = point - (Vector2)character.transform.position;
            }

            yield return PointerTo(a_Identity, point);
            yield return PressPrimary(a_Identity);
        }
    }

    /// <summary>
    /// Sends the useable's m_OnSuccessEvent through Events, with the useable as payload, completing
    /// it without playing. A missing useable only logs a warning, and the one-second wait runs
    /// either way.
    /// </summary>
    private IEnumerator SuccessUseable(string a_Name)
    {
        Log("Success Useable " + a_Name);

        Useable useable = FindUseable(a_Name);
        if (useable)
        {
            Events.Send(this, useable.m_OnSuccessEvent, useable);
        }
        else
        {
            // NOTE: We have to handle some useables that don't use the standard lifecycle.
            Debug.LogWarning("SuccessUseable couldn't find useable for " + a_Name + " this is only acceptable for Gate.");
        }
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Drops whatever the character holds, with the same arguments GiveResource uses.
    /// </summary>
    private void RemoveResource(Identity a_Identity)
    {
        var character = MonoSingleton<Level>.Instance.GetCharacter(a_Identity);
        character.RemoveResource(true, true);
    }

    /// <summary>
    /// Clears any held resource first and pauses half a second, then gives the character a fresh
    /// Resource of a_Type from the Storyteller.
    /// </summary>
    private IEnumerator GiveResource(Identity a_Identity, Resource.Type a_Type)
    {
        Character character = MonoSingleton<Level>.Instance.GetCharacter(a_Identity);
        if (character.GetResourceType() != Resource.Type.None)
        {
            character.RemoveResource(true, true);
            yield return new WaitForSeconds(0.5f);
        }
        Resource resource = DeepSingleton<Storyteller>.Instance.ResourceFromType(a_Type);
        character.SetResource(resource, true, true);
        yield return new WaitForSeconds(0.5f);
    }

    private IEnumerator Giveup()
    {
        // Assumes we are in giveup.
        yield return new WaitForSeconds(SceneChangeTime);
        // Check the mouse is on Yes first.
        yield return PressBack(A);
        // Wait for animation to finish so buttons are enabled.
        yield return new WaitForSeconds(2f);
        // The button is found by name among all active GameObjects, and the click goes to its
        // first child's position.
        GameObject giveup = FindObjectsOfType<GameObject>().FirstOrDefault(n => n.name == "p_b_yes");
        yield return PointerTo(A, giveup.transform.GetChild(0).position);
        yield return PressPrimary(A);
        // Wait for scene transition.
        yield return new WaitForSeconds(SceneChangeTime);
    }

    private IEnumerator Accept()
    {
        // Assumes we are in accept.
        yield return new WaitForSeconds(SceneChangeTime);
        // Like the give-up, the click targets the first child of the named object; a missing name
        // leaves acceptTab null.
        GameObject acceptTab = FindObjectsOfType<GameObject>().FirstOrDefault(n => n.name == "Tab Accept");
        var tabPosition = acceptTab.transform.GetChild(0).position;
        yield return PointerTo(A, tabPosition);
        // HACK: Might not be neccessary but if the tab is new the click might be swallowed by focus event.
        yield return new WaitForSeconds(1f);
        yield return PointerTo(A, tabPosition);
        yield return PressPrimary(A);
        // Wait for scene transition.
        yield return new WaitForSeconds(SceneChangeTime);
    }

    /// <summary>
    /// Both overloads delegate to Dice.Range. Integer arguments such as R(1, 4) pick the int
    /// overload, whose result converts to the float that WaitForSeconds takes.
    /// </summary>
    private float R(float a_Min, float a_Max)
    {
        return Dice.Range(a_Min, a_Max, false);
    }

    private int R(int a_Min, int a_Max)
    {
        return Dice.Range(a_Min, a_Max, false);
    }

    /// <summary>
    /// Returns the first active Useable whose GameObject name matches exactly, or null when none
    /// does.
    /// </summary>
    private Useable FindUseable(string a_Name)
    {
        return FindObjectsOfType<Useable>().FirstOrDefault(u => u.name == a_Name);
    }

    /// <summary>
    /// Holds the key across two end-of-frame waits so that this component's Update runs at least
    /// once while it is down. That gives a GetKeyDown window before that Update and a GetKeyUp
    /// window after the release.
    /// </summary>
    private IEnumerator PressPrimary(Identity a_Identity)
    {
        PrimaryDown(a_Identity);
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        PrimaryUp(a_Identity);
    }

    /// <summary>
    /// Keeps the key down for a_Seconds instead of one frame; SeqStart overlaps two such holds by
    /// calling PrimaryDown and PrimaryUp directly.
    /// </summary>
    private IEnumerator HoldPrimary(Identity a_Identity, float a_Seconds)
    {
        PrimaryDown(a_Identity);
        yield return new WaitForSeconds(a_Seconds);
        PrimaryUp(a_Identity);
    }

    /// <summary>
    /// Every call adds one entry, so a down without a matching up keeps the key held.
    /// </summary>
    private void PrimaryDown(Identity a_Identity)
    {
        m_KeysDown.Add(m_Primary[a_Identity]);
    }

    private void PrimaryUp(Identity a_Identity)
    {
        m_KeysDown.Remove(m_Primary[a_Identity]);
    }

    private IEnumerator PressBack(Identity a_Identity)
    {
        m_KeysDown.Add(m_Back[a_Identity]);
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        m_KeysDown.Remove(m_Back[a_Identity]);
    }

    private IEnumerator KeyDirection(Axis a_Direction)
    {
        KeyDirectionDown(a_Direction);
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        KeyDirectionUp(a_Direction);
    }

    /// <summary>
    /// Arrow key for each axis: XPositive and XNegative press right and left, while YNegative
    /// presses UpArrow and YPositive presses DownArrow. Any other Axis value adds nothing.
    /// </summary>
    private void KeyDirectionDown(Axis a_Direction)
    {
        if (a_Direction == Axis.XPositive)
        {
            m_KeysDown.Add(KeyCode.RightArrow);
        }
        else if (a_Direction == Axis.XNegative)
        {
            m_KeysDown.Add(KeyCode.LeftArrow);
        }
        else if (a_Direction == Axis.YNegative)
        {
            m_KeysDown.Add(KeyCode.UpArrow);
        }
        else if (a_Direction == Axis.YPositive)
        {
            m_KeysDown.Add(KeyCode.DownArrow);
        }
    }

    /// <summary>
    /// Mirror of KeyDirectionDown; it must be given the same direction to release the same key.
    /// </summary>
    private void KeyDirectionUp(Axis a_Direction)
    {
        if (a_Direction == Axis.XPositive)
        {
            m_KeysDown.Remove(KeyCode.RightArrow);
        }
        else if (a_Direction == Axis.XNegative)
        {
            m_KeysDown.Remove(KeyCode.LeftArrow);
        }
        else if (a_Direction == Axis.YNegative)
        {
            m_KeysDown.Remove(KeyCode.UpArrow);
        }
        else if (a_Direction == Axis.YPositive)
        {
            m_KeysDown.Remove(KeyCode.DownArrow);
        }
    }

    /// <summary>
    /// Presses primary until the pointer is visible, then each frame sets Albert's mouse axes to -5
    /// times the pointer's offset from a_Position, so the push shrinks as the pointer closes in.
    /// For example, a pointer 0.4 right of the target gives an X axis of -2. It stops within
    /// m_PointerEpsilon and zeroes the axes; only Albert's axes are written.
    /// </summary>
    private IEnumerator PointerTo(Identity a_Identity, Vector2 a_Position)
    {
        Pointer pointer = MonoSingleton<Level>.Instance.GetCharacter(a_Identity).m_Pointer;
        Transform pointerTransform = pointer.transform;

        // Ensure the pointer is out.
        while (pointer.Visible == false)
        {
            yield return PressPrimary(a_Identity);
            yield return new WaitForEndOfFrame();
        }

        Vector2 diff = (Vector2)pointerTransform.position - a_Position;

        // The loop test uses the offset measured before the last frame's wait; the first offset is
        // taken above, so a pointer that is already close skips steering.
        while (diff.magnitude > m_PointerEpsilon)
        {
            diff = (Vector2)pointerTransform.position - a_Position;

            // HACK: Steam controller can't move so fast hence this multiply factor.
            if (a_Identity == Identity.Albert)
            {
                m_Axis["Mouse1AxisX"] = diff.x * -5f;
                m_Axis["Mouse1AxisY"] = diff.y * -5f;
            }
            yield return new WaitForEndOfFrame();
        }
        MouseAxisUp();
    }

    /// <summary>
    /// Sets the mouse axes to a raw direction that stays in effect until the next write; SeqLift
    /// uses it for winch strokes.
    /// </summary>
    private void MouseAxisDirection(Vector2 a_Direction)
    {
        m_Axis["Mouse1AxisX"] = a_Direction.x;
        m_Axis["Mouse1AxisY"] = a_Direction.y;
    }

    private void MouseAxisUp()
    {
        m_Axis["Mouse1AxisX"] = 0f;
        m_Axis["Mouse1AxisY"] = 0f;
    }

    /// <summary>
    /// Unknown axis names return 0 because TryGetValue leaves the out value at its default.
    /// </summary>
    public float GetAxisRaw(string a_Axis)
    {
        float ret = 0f;
        m_Axis.TryGetValue(a_Axis, out ret);
        return ret;
    }

    public bool GetKey(KeyCode a_KeyCode)
    {
        return m_KeysDown.Contains(a_KeyCode);
    }

    /// <summary>
    /// True from the release until the next Update snapshot, as long as the key was held at the
    /// previous snapshot.
    /// </summary>
    public bool GetKeyUp(KeyCode a_KeyCode)
    {
        return !m_KeysDown.Contains(a_KeyCode) && m_LastKeysDown.Contains(a_KeyCode);
    }

    /// <summary>
    /// True from the press until the next Update snapshot copies the key into m_LastKeysDown.
    /// </summary>
    public bool GetKeyDown(KeyCode a_KeyCode)
    {
        return m_KeysDown.Contains(a_KeyCode) && !m_LastKeysDown.Contains(a_KeyCode);
    }

    /// <summary>
    /// Log file location under Application.persistentDataPath, shared by ClearLog and Log.
    /// </summary>
    private string Path()
    {
        return Application.persistentDataPath + @"/Playthrough.txt";
    }

    /// <summary>
    /// Deletes the previous run's log so each Run starts a fresh file.
    /// </summary>
    private void ClearLog()
    {
        if (File.Exists(Path()))
        {
            File.Delete(Path());
        }
    }

    /// <summary>
    /// Copies only exceptions, asserts and errors from Unity's log into the file: the type first,
    /// then the message, with the stack trace on a new line. Log echoes through Debug.Log at info
    /// level, so its own output is never fed back through here.
    /// </summary>
    private void LogMessageReceived(string condition, string stackTrace, LogType type)
    {
        if (Instantiated == false)
        {
            return;
        }

        if (type == LogType.Exception || type == LogType.Assert || type == LogType.Error)
        {
            string s = type.ToString() + " : " + condition + "\r\n" + stackTrace;
            Log(s);
        }
    }

    /// <summary>
    /// Prefixes the real time elapsed since startup; for example, 3725 seconds gives "01h:02m:05s".
    /// Hours come from TimeSpan.Hours, so a run past 24 hours wraps. The file is opened, appended
    /// and closed on every call, then the line is echoed to the console after "Playthrough ".
    /// </summary>
    private void Log(string a_String)
    {
        TimeSpan elapsed = TimeSpan.FromSeconds(Time.realtimeSinceStartup);
        string time = string.Format("{0:D2}h:{1:D2}m:{2:D2}s", elapsed.Hours, elapsed.Minutes, elapsed.Seconds);
        string s = time + " " + a_String;
        StreamWriter sw = File.AppendText(Path());
        sw.WriteLine(s);
        sw.Close();
        Debug.Log("Playthrough " + s);
    }
}

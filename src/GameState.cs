/*
 * Holds the whole saved game as public serializable fields on a singleton component, written to
 * and read from a JSON file under Unity's persistent data path. Setters and Set/Clear methods
 * change the state and mostly call SaveToPersistence. That method copies live character and ship
 * positions into the data, rotates the backups, then writes the file. LoadFromPersistence
 * overwrites the fields from a file, sets IsLoading and pauses time. After a fade-out it runs the
 * PostLoad coroutine, which loads the region's scene and pushes the saved data back into its
 * objects before unpausing. While IsLoading is true, every save is refused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameState : DeepSingleton<GameState>
{
    static string m_SavedGameFile = "/SavedGame";
    static string m_Extension = ".39d";
    /// <summary>
    /// Backups are named by age in minutes: with interval 10 and count 6 they run from _Backup_10
    /// to _Backup_60, and a rotation happens only once _Backup_10 is at least 10 minutes old.
    /// </summary>
    static int m_BackupInterval = 10;
    static int m_BackupCount = 6;
    bool m_Debug = false;

    public CoopType Coop = CoopType.Multiplayer;
    public int SaveFileVersion = 0;
    public GameEndingEnum EndState = GameEndingEnum.None;
    public GameRegion Region = GameRegion.None;
    public bool StoryRunning;
    public int RandomSeed;
    public int Tick = 0;
    public float Calendar = 1f;
    public long Elapsed = 0;
    public int Sessions = 0;
    public ShipMotionState ShipMotion = new ShipMotionState();
    public int Coal = 3;
    public List<Vector2> Ink = new List<Vector2>();
    public float Pigment = 0f;
    public float ShipIntroTime = 0f;
    public bool DefaultCharacterPositions = false;
    public List<PersistenceActionData> ActionData = new List<PersistenceActionData>();
    public List<PersistenceCharacterData> CharacterData = new List<PersistenceCharacterData>();
    public List<PersistenceSectionData> SectionData = new List<PersistenceSectionData>();
    public List<PersistenceUseableData> UseableData = new List<PersistenceUseableData>();
    public PersistenceTeaData TeaData = new PersistenceTeaData();
    /// <summary>
    /// JsonUtility skips NonSerialized fields, so neither saving nor FromJsonOverwrite touches the
    /// loading flag or the live timer below.
    /// </summary>
    [NonSerialized] bool m_IsLoading = false;

    /// <summary>
    /// Live seconds counter; only its encoded form in Elapsed is written to the save file.
    /// </summary>
    [NonSerialized] float m_Elapsed = 0;
    [NonSerialized] float m_ElapsedEncodingRatio = 0.1754f;
    [NonSerialized] int m_ElapsedEncodingMultiplier = 1012;
    [NonSerialized] public bool IsAnyInkCleaned = false;

    public bool IsLoading
    {
        get
        {
            return m_IsLoading;
        }
    }

    public GameEndingEnum GameEnding
    {
        get
        {
            return EndState;
        }
        set
        {
            EndState = value;
            // Setting the ending or region writes the save at once; setting Region to None makes
            // that save log an error and do nothing.
            SaveToPersistence();
        }
    }

    public GameRegion GameRegion
    {
        get
        {
            return Region;
        }
        set
        {
            Region = value;
            SaveToPersistence();
        }
    }

    public CoopType CoopType
    {
        get
        {
            return Coop;
        }
        set
        {
            Coop = value;
            Controls.Instance.Validate();
        }
    }

    public float SecondsElapsed
    {
        get
        {
            return m_Elapsed;
        }
        set
        {
            m_Elapsed = value;
            // Whole seconds are multiplied and then XORed with a mask taken from RandomSeed, so
            // decoding needs the same seed. Example: 5.9 s with seed 100 gives 5 * 1012 = 5060,
            // mask (int)17.54 = 17, and 5060 ^ 17 = 5077. Decoding gives 5077 ^ 17 = 5060 and 5060
            // / 1012 = 5, so the fraction is lost.
            Elapsed = ((int)m_Elapsed * m_ElapsedEncodingMultiplier) ^ (int)(RandomSeed * m_ElapsedEncodingRatio);
        }
    }

    public void SetResource(Identity a_Identity, Resource.Type a_Type)
    {
        // First throws if no entry has this identity; ClearPersistence seeds entries only for
        // Albert and Baxter.
        CharacterData.First(c => c.Identity == a_Identity).Resource = a_Type;
        SaveToPersistence();
    }

    public void SetUseableResource(string a_Useable, Resource.Type a_Type)
    {
        // Resources whose m_Persists is false are not stored; the useable's entry is removed
        // instead, so each useable name keeps at most one entry.
        Resource.Type supplied = DeepSingleton<Storyteller>.Instance.ResourceFromType(a_Type).m_Persists ? a_Type : Resource.Type.None;
        if (supplied == Resource.Type.None)
        {
            ClearUseableResource(a_Useable);
            return;
        }
        PersistenceUseableData data = UseableData.FirstOrDefault(u => u.Useable == a_Useable);
        if (data == null)
        {
            UseableData.Add(new PersistenceUseableData()
            {
                Useable = a_Useable,
                Supplied = supplied,
            });
        }
        else
        {
            data.Supplied = supplied;
        }
        SaveToPersistence();
    }

    public void ClearUseableResource(string a_Useable)
    {
        // Saves only when an entry was actually removed.
        int removed = UseableData.RemoveAll(u => u.Useable == a_Useable);
        if (removed != 0)
        {
            SaveToPersistence();
        }
    }

    /// <summary>
    /// A key is only ever set to true. Pass a_Save false to add several keys and write once
    /// afterwards.
    /// </summary>
    public void SetActionDataKey(string a_Key, bool a_Save = true)
    {
        PersistenceActionData data = DeepSingleton<GameState>.Instance.ActionData.FirstOrDefault(a => a.Key == a_Key);
        if (data != null)
        {
            data.Value = true;
        }
        else
        {
            ActionData.Add(new PersistenceActionData(a_Key, true));
        }
        if (a_Save)
        {
            SaveToPersistence();
        }
    }

    public void ClearActionDataKey(string a_Key)
    {
        // Unlike ClearUseableResource, this saves even when no key matched.
        ActionData.RemoveAll(d => d.Key == a_Key);
        SaveToPersistence();
    }

    public bool IsActionDataTrue(string a_Key)
    {
        PersistenceActionData data = ActionData.FirstOrDefault(a => a.Key == a_Key);
        // A key that was never set reads as false.
        return data != null && data.Value;
    }

    protected override void Awake()
    {
        // Reset-only clears the in-memory state but leaves the save file on disk.
        ClearPersistence(true);
        try
        {
            // The scene name must equal a GameRegion name exactly. Otherwise the parse throws, the
            // error is swallowed, Region stays None and saves are refused until it is set.
            Region = (GameRegion)Enum.Parse(typeof(GameRegion), SceneManager.GetActiveScene().name);
        }
        catch {}
        base.Awake();
    }

    void Start()
    {

    }

    string Path(string a_CustomFile = "")
    {
        // For example, a_CustomFile "_Backup_20" gives persistentDataPath +
        // "/SavedGame_Backup_20.39d"; an empty argument gives the main save.
        return Application.persistentDataPath + m_SavedGameFile + a_CustomFile + m_Extension;
    }

    /// <summary>
    /// Refused while Region is None or a load is running, because either would write incomplete
    /// state over the last good save.
    /// </summary>
    public void SaveToPersistence()
    {
        if (Region == GameRegion.None)
        {
            Debug.LogError("Attempting to save to persistence when region is None", gameObject);
            return;
        }

        if (IsLoading)
        {
            Debug.LogError("Attempting to save while loading", gameObject);
            return;
        }

        // save character information.
        CharacterData.ForEach(d =>
        {
            // Characters missing from the level keep their previously stored position and facing.
            Character character = Level.Instance.GetCharacter(d.Identity);
            if (character)
            {
                d.Position = character.transform.position;
                d.Facing = character.Facing;
            }
        });

        // save ship motion data
        ShipMotion ship = FindObjectOfType<ShipMotion>();
        // ShipMotion here is the field, not the component type; with no ship in the scene the
        // saved position becomes the origin.
        ShipMotion.Position = ship ? ship.transform.position : Vector3.zero;

        // test to see if it needs newly backing up ( on a timer )
        TestAndCreateBackups();

        // write data to file.
        string l_File = Path();
        // Backups were rotated before this write, so the newest backup holds the previous save
        // rather than this one.
        using (StreamWriter writer = File.CreateText(l_File))
        {
            // Serializes the singleton instance with pretty printing, so every public field above
            // becomes part of the file.
            string json = JsonUtility.ToJson(DeepSingleton<GameState>.Instance, true);
            writer.WriteLine(json);
            writer.Close();
            // The write time is stamped after the writer is closed, so the close's own update
            // cannot overwrite it.
            File.SetLastWriteTimeUtc(l_File, System.DateTime.UtcNow);
        }
        DeepSingleton<Achievements>.Instance.SaveToCloud();

        if (m_Debug)
        {
            Debug.Log("Saved");
        }
    }

    /// <summary>
    /// Reads the file first, then sets IsLoading before anything else so saves triggered while the
    /// scene is torn down are rejected; IsLoading is cleared only at the end of PostLoad.
    /// </summary>
    public void LoadFromPersistence(string a_CustomFile = "")
    {
        // A missing or unreadable file throws here, before IsLoading is set and PreLoad pauses
        // time and stops sound; IsPersistence checks only the main file, not custom ones.
        using (StreamReader l_Reader = File.OpenText(Path(a_CustomFile)))
        {
            string json = l_Reader.ReadToEnd();
            // FromJsonOverwrite fills the existing instance; fields absent from the JSON keep
            // their current values.
            JsonUtility.FromJsonOverwrite(json, DeepSingleton<GameState>.Instance);
            l_Reader.Close();
        }

        m_IsLoading = true;
        if (m_Debug)
        {
            Debug.Log("Loading");
        }

        PreLoad();

        // Reverses the SecondsElapsed encoding, using the RandomSeed just loaded from the file.
        m_Elapsed = (Elapsed ^ (int)(RandomSeed * m_ElapsedEncodingRatio)) / m_ElapsedEncodingMultiplier;
        // The session count rises only in memory and reaches disk with the next save.
        Sessions = Sessions + 1;

        // regenerate story if it has not reached the final output
        DeepSingleton<Storyteller>.Instance.GenerateStory(false);

        Fade fade = CameraController.Instance.GetComponentInChildren<Fade>();
        // PostLoad starts only once the fade-out completes, while achievements load from the cloud
        // straight away.
        fade.FadeOut(() =>
        {
            StartCoroutine(PostLoad());
        });

        DeepSingleton<Achievements>.Instance.LoadFromCloud();
    }

    /// <summary>
    /// Quiets the current scene before it is replaced: it cancels timers, disables position
    /// monitors, silences all sound and freezes GameTime so deltaTime reads zero.
    /// </summary>
    void PreLoad()
    {
        FindObjectsOfType<TimerAction>().ToList().ForEach(t => t.Cancel());
        FindObjectsOfType<PositionMonitor>().ToList().ForEach(p => p.enabled = false);
        SoundSystem.Instance.Stop(SoundSystem.All, 0);
        Controls.Instance.InputEnabled = true;
        GameTime.Instance.IsPaused = true;
    }

    /// <summary>
    /// Runs after the fade-out. The order of restores matters: the scene must exist before objects
    /// are looked up, and actions run before characters are placed. GameStateStart in the new scene
    /// still sees IsLoading true, because it is cleared only near the end.
    /// </summary>
    System.Collections.IEnumerator PostLoad()
    {
        if (GameRegion != GameRegion.None)
        {
            // Single mode replaces every loaded scene; the loop yields one frame at a time until
            // loading finishes.
            AsyncOperation load = SceneManager.LoadSceneAsync(GameRegion.ToString(), LoadSceneMode.Single);
            while (!load.isDone)
            {
                yield return null;
            }
        }

        // wait a few frames to allow all game objects to complete any scripting asynchronously operations
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForEndOfFrame();
        }

        // reset calendar
        FindObjectsOfType<Calendar>().ToList().ForEach(c => c.LoadToCurrent());

        // Move ship motion if found
        FindObjectsOfType<ShipMotion>().ToList().ForEach(m => {
            // Every ShipMotion in the new scene gets the saved state and position.
            m.State = ShipMotion.State;
            m.transform.position = ShipMotion.Position;
        });

        // Reset Puzzle Sections
        if (GameRegion == GameRegion.Ship)
        {
            // Sections are matched to saved entries by GameObject name, and only in the Ship
            // region.
            List<PuzzleSection> sections = Level.Instance.GetComponentsInChildren<PuzzleSection>().ToList();
            SectionData.ForEach(d => {
                PuzzleSection section = sections.FirstOrDefault(s => s.name == d.Section);
                if (section)
                {
                    section.Load(d);
                }
                else
                {
                    Debug.LogError("Could not find section " + d.Section + " from savegame");
                }
            });
        }

        // Set all data actions ( doors )
        Scene scene = SceneManager.GetActiveScene();
        // Includes inactive objects and runs in ascending m_Order. An action is restored only when
        // its key is saved with value true and it is not a clear-key action; Events.Update runs
        // after each restore.
        scene.GetRootGameObjects().ToList().
            SelectMany(r => r.GetComponentsInChildren<PersistenceDataAction>(true)).OrderBy(p => p.m_Order).
                ToList().ForEach(a => {
                    ActionData.ForEach(d => {
                        if (a.m_ClearKey == false && a.m_PersistenceKey == d.Key)
                        {
                            if (d.Value == true)
                            {
                                a.Restore();
                                Events.Update();
                            }
                        }
                    });
                });

        // set property on points
        List<Useable> useables = Level.Instance.GetComponentsInChildren<Useable>(true).ToList();
        UseableData.ForEach(d => {
            Useable useable = useables.FirstOrDefault(u => u.name == d.Useable);
            if (useable)
            {
                // Only the first requirement needing the supplied resource type has its supply
                // point activated.
                RequireResource require = useable.m_Require.FirstOrDefault(r => r.m_ResourceType == d.Supplied);
                if (require != null)
                {
                    Helpers.SetActiveT(require.m_SupplyPoint, true);
                }
            }
            else
            {
                GameObject find = GameObject.Find(d.Useable);
                Debug.LogError("Could not find useable " + d.Useable + " from savegame. Region is " + Region + ". Find found : " + (find ? "true" : "false"));
            }
        });

        // Set Character Positions
        CharacterData.ForEach(d => {
            Character character = Level.Instance.GetCharacter(d.Identity);
            // Floating characters, and all characters when DefaultCharacterPositions is set, keep
            // their scene position. A saved resource is still handed back to them.
            if (!character.HasBehaviour("PercivalFloatBehaviour") && !DefaultCharacterPositions)
            {
                character.SetPosition(d.Position, d.Facing);
            }
            if (d.Resource != Resource.Type.None)
            {
                Resource resource = DeepSingleton<Storyteller>.Instance.ResourceFromType(d.Resource);
                character.SetResource(resource, false, true); // animate characters in
            }
        });

        // Restore any mining guages
        MiningGauges gauges = Level.Instance.GetComponentInChildren<MiningGauges>();
        if (gauges) {
            gauges.Restore();
        }

        // set any ink
        InkSplat splat = Resources.Load<InkSplat>("GameState/Ink");
        // Each saved ink position gets a splat parented under the level.
        foreach (Vector2 pos in Ink)
        {
            Instantiate(splat, pos, Quaternion.identity, Level.Instance.transform);
        }

        // A Kraken interface is created from Resources if the ship scene has none, so saved
        // pigment always has somewhere to go.
        if (Pigment > 0 && Region == GameRegion.Ship)
        {
            KrakenInterface krakenInterface = FindObjectOfType<KrakenInterface>();
            if (!krakenInterface)
            {
                krakenInterface = Instantiate(Resources.Load<KrakenInterface>("GameState/KrakenInterface"));
            }
            krakenInterface.m_Encroach.SetValue(Pigment, true);
        }

        // check for Tea and position.
        PersistenceTeaAction teaAction = Level.Instance.GetComponentInChildren<PersistenceTeaAction>();
        if (teaAction)
        {
            teaAction.Restore();
        }

        // Set Camera
        CameraController.Instance.UpdatePosition(true);

        // Fix up pointer layers
        Level.Instance.GetCharacters(Identity.All).ForEach(c =>
        {
            c.m_Pointer.UpdateLayer(PointerLayer.Level);
        });

        // need to wait a few frames so that all the actions clean up events
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForEndOfFrame();
        }

        // Done        
        m_IsLoading = false;
        // Clearing the flag re-enables saving, and unpausing lets deltaTime run again.
        GameTime.Instance.IsPaused = false;

        // unfade
        Fade fade = CameraController.Instance.GetComponentInChildren<Fade>();
        fade.FadeIn(null);
    }

    public bool IsPersistence()
    {
        // Checks only the main save file, not custom or backup files.
        return File.Exists(Path(string.Empty));
    }

    public void ClearPersistence(bool a_ResetStateOnly = false)
    {
        if (m_Debug)
        {
            Debug.Log("Clearing Persistence");
        }

        // Only the main file is deleted; backup files stay on disk.
        if (File.Exists(Path(string.Empty)) && !a_ResetStateOnly)
        {
            File.Delete(Path(string.Empty));
        }

        EndState = GameEndingEnum.None;
        Coop = CoopType.Multiplayer;
        Region = GameRegion.None;
        StoryRunning = false;
        RandomSeed = 0;
        Tick = 0;
        Calendar = 1f;
        Elapsed = 0;
        Sessions = 0;
        ShipMotion = new ShipMotionState();
        Coal = 3;
        Ink.Clear();
        Pigment = 0;
        ShipIntroTime = 0;
        ActionData.Clear();
        CharacterData = new List<PersistenceCharacterData>
        {
            new PersistenceCharacterData(Identity.Albert),
            new PersistenceCharacterData(Identity.Baxter),
        };
        SectionData.Clear();
        UseableData.Clear();
        TeaData = new PersistenceTeaData();
        // Assigned through the property so that Controls.Instance.Validate runs.
        CoopType = CoopType.Multiplayer;
        // Runs after RandomSeed is zeroed, so the encoded Elapsed comes out as 0.
        SecondsElapsed = 0f;
    }

    void TestAndCreateBackups()
    {
        string l_File = Path();
        string l_Backup = Path("_Backup_" + m_BackupInterval);

        // if there isnt a savegame, then skip
        if (!File.Exists(l_File)) return;

        // check if enough time has elapsed before creating a backup.
        if (File.Exists(l_Backup))
        {
            FileInfo l_File_Info = new FileInfo(l_Backup);
            l_File_Info.Refresh();

            System.DateTime l_Last = l_File_Info.LastWriteTimeUtc;
            float l_Elapsed = (float)(System.DateTime.UtcNow - l_Last).TotalMinutes;

            if (l_Elapsed < m_BackupInterval) return;
        }

        // shuffle out the old backup files, last file will overwrite ( no more need of it ).
        for (int i = m_BackupCount; i >= 1; --i)
        {
            string l_OldBackup = Path("_Backup_" + (i * m_BackupInterval));
            string l_NewBackup = Path((i - 1) > 0 ? ("_Backup_" + ((i - 1) * m_BackupInterval)) : string.Empty);
            if (File.Exists(l_NewBackup))
            {
                System.IO.File.Copy(l_NewBackup, l_OldBackup, true);
            }
        }
        
        if (m_Debug)
        {
            Debug.Log("TestAndCreateBackups Run");
        }
    }
}

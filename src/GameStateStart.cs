/*
 * Per-scene starter that first makes sure the shared singletons exist, with GameState resolved
 * last. It can then spawn characters and apply this level's camera settings. One frame later it
 * sends an event chosen by whether GameState is mid-load: during a load, the event of the first
 * ActionDataEvent whose key is present in saved action data, or the fallback load event;
 * otherwise, the not-load event. ActionDataEvent pairs a saved key with an event name and an
 * optional target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ActionDataEvent
{
    public string m_Key = string.Empty;
    public string m_Event = string.Empty;
    public GameObject m_Target;
}

public class GameStateStart : MonoBehaviour
{
    [SerializeField]
    LevelProperties m_LevelProperties = null;
    [SerializeField]
    GameObject m_LoadTarget = null;
    [SerializeField]
    GameObject m_NotLoadTarget = null;
    bool m_Debug = false;

    [Header("Scene Specific Properties"), SerializeField, Tooltip("Does this scene contain level data that needs to be set up?")]
    bool m_IsSceneEntryPoint = true;
    [SerializeField, Header("Restore runs first entry that exists")]
    List<ActionDataEvent> m_ActionDataEvents = new List<ActionDataEvent>();
    [SerializeField, Header("Fallback")]
    string m_LoadEvent = string.Empty;
    [SerializeField]
    string m_NotLoadEvent = string.Empty;

    void Awake()
    {
        DeepSingleton<SteamManager>.Instance.Resolve();
        DeepSingleton<GameTime>.Instance.Resolve();
        DeepSingleton<Configuration>.Instance.Resolve();
        DeepSingleton<SoundSystem>.Instance.Resolve();
        DeepSingleton<ViewManager>.Instance.Resolve();
        DeepSingleton<Storyteller>.Instance.Resolve();
        DeepSingleton<DireEffects>.Instance.Resolve();
        DeepSingleton<Controls>.Instance.Resolve();
        DeepSingleton<Language>.Instance.Resolve();
        DeepSingleton<Analytics>.Instance.Resolve();
        DeepSingleton<Achievements>.Instance.Resolve();
        DeepSingleton<GameState>.Instance.Resolve();
    }

    // Use this for initialization
    void Start()
    {
        if (m_IsSceneEntryPoint)
        {
            SceneEntrypoint();
            SetLevelProperties();
        }
        // Runs for every scene, whether or not it is an entry point.
        StartCoroutine(WaitOneFrame());
    }

    IEnumerator WaitOneFrame()
    {
        // wait a frame, any enabling and disabling through gameobjects will reset these events.
        yield return new WaitForEndOfFrame();

        // IsLoading stays true until PostLoad finishes, so a scene loaded by PostLoad takes this
        // branch.
        if (GameState.Instance.IsLoading)
        {
            bool sentEvent = false;
            foreach (ActionDataEvent entry in m_ActionDataEvents)
            {
                // Matches on the key's presence alone, so a key stored with value false still
                // counts. List order decides which entry wins.
                if (GameState.Instance.ActionData.Exists(s => s.Key == entry.m_Key))
                {
                    // Events go to the entry's target, or to this object when none is set.
                    Events.Send(gameObject, entry.m_Event, entry.m_Target != null ? entry.m_Target : gameObject);
                    if (m_Debug)
                    {
                        Debug.Log("GameStateStart: Loading ActionData " + entry.m_Key);
                    }
                    sentEvent = true;
                    break;
                }
            }
            if (!sentEvent)
            {
                Events.Send(gameObject, m_LoadEvent, m_LoadTarget ? m_LoadTarget : gameObject);
                if (m_Debug)
                {
                    Debug.Log("GameStateStart: Loading Fallback", gameObject);
                }
            }
            yield return new WaitForEndOfFrame();

            // clear when all loaded
            GameState.Instance.DefaultCharacterPositions = false;
        }
        else
        {
            // Empty targets fall back to this object, as in the load branch.
            Events.Send(gameObject, m_NotLoadEvent, m_NotLoadTarget ? m_NotLoadTarget : gameObject);
            if (m_Debug)
            {
                Debug.Log("GameStateStart: Not Loading");
            }
        }
    }

    void SceneEntrypoint()
    {
        SpawnCharacters spawner = FindObjectOfType<SpawnCharacters>();
        if (spawner)
        {
            spawner.Spawn();
        }
        else
        {
            Debug.LogError("Could not find a character spawner in the level.", gameObject);
        }
    }

    void SetLevelProperties()
    {
        // Reset before the null check, so a scene without LevelProperties leaves the camera
        // unconstrained with zero offset instead of keeping earlier values.
        CameraController.Instance.IsConstrained = false;
        CameraController.Instance.CharacterTargetOffset = Vector2.zero;
        if (m_LevelProperties == null) return;
        CameraController.Instance.SetConstraints(m_LevelProperties.m_Constraints, true);
        CameraController.Instance.IsConstrained = m_LevelProperties.m_ConstrainCamera;
        CameraController.Instance.CharacterTargetOffset = m_LevelProperties.m_CharacterTargetOffset;
    }
}

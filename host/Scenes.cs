// The scenes the game loads by name, built in code with just the objects its scripts need to boot
// and answer their first events. Each root is built inactive and switched on once wired, as a
// loaded scene wakes up.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    /// <summary>
    /// Registers the assets and every scene: the main menu "MenuReady" and one scene per
    /// GameRegion, the names SceneAction and GameState load.
    /// </summary>
    public static void Register()
    {
        Assets.Register();
        SceneManager.Register("MenuReady", BuildMenuReady);
        foreach (GameRegion region in Enum.GetValues(typeof(GameRegion)))
        {
            if (region != GameRegion.None)
            {
                SceneManager.Register(region.ToString(), () => BuildRegion(region));
            }
        }
    }

    /// <summary>
    /// The menu: once nobody has joined, the start view waits for a primary key; the pages continue
    /// the saved game (shown only while a save exists), start a co-op game or a solo one.
    /// </summary>
    static void BuildMenuReady()
    {
        List<GameObject> roots = new List<GameObject>();
        GameStateStart gameStateStart = BuildCommon(roots);

        GameObject menuObject = Root("MainMenu", roots);
        MainMenu menu = Assets.Carousel<MainMenu>(menuObject, "Continue", "NewCoopGame", "NewSoloGame");
        Assets.Set(menu, "m_FollowCup", Assets.Child(menuObject, "Cup").AddComponent<CopyTransform>());
        Assets.Set(menu, "m_FollowPage1", Assets.Child(menuObject, "Page1").AddComponent<CopyTransform>());
        Assets.Set(menu, "m_FollowPage2", Assets.Child(menuObject, "Page2").AddComponent<CopyTransform>());
        MenuItem[] pages = menuObject.GetComponentsInChildren<MenuItem>(true);
        Assets.Set(pages[0], "m_ClickEvent", "Continue");
        pages[0].gameObject.AddComponent<LoadGameAction>().m_OnEvent = "Continue";
        Assets.Set(pages[1], "m_ClickEvent", "Start");
        Listen(pages[1].gameObject, "Start", menu.StartMultiplayer);
        Assets.Set(pages[2], "m_ClickEvent", "Start");
        Listen(pages[2].gameObject, "Start", menu.StartSingleplayer);

        // Either start sends "StartGame": a new story, then the first region.
        GameObject story = Root("StartGame", roots);
        StorytellerAction generate = story.AddComponent<StorytellerAction>();
        generate.m_GenerateNew = true;
        SceneAction scene = story.AddComponent<SceneAction>();
        scene.m_Order = 1;
        scene.m_SceneName = GameRegion.Introduction.ToString();
        scene.m_LoadToRegion = GameRegion.Introduction;
        menu.m_StartMultiEvent = menu.m_StartSoloEvent = generate.m_OnEvent = scene.m_OnEvent = "StartGame";
        menu.m_StartMultiTarget = menu.m_StartSoloTarget = story;

        MenuStartView start = Root("MenuStartView", roots).AddComponent<MenuStartView>();
        Assets.Set(start, "m_MainMenu", menu);
        Assets.Set(menu, "m_MenuStartView", start);

        // The new-game event of the menu scene sets the menu up and shows the start view.
        Assets.Set(gameStateStart, "m_NotLoadTarget", menuObject);
        InitalizeMenuAction initialize = menuObject.AddComponent<InitalizeMenuAction>();
        initialize.m_OnEvent = "NewGame";
        Assets.Set(initialize, "m_Menu", menu);
        Listen(menuObject, "NewGame", () => start.IsViewActive = true);

        Activate(roots);
    }

    /// <summary>
    /// A region: arriving in it for a new game saves it (on the ship the story starts running);
    /// arriving from a save sends the load event, which the restored state needs no answer to.
    /// Either event lets the characters walk.
    /// </summary>
    static void BuildRegion(GameRegion a_Region)
    {
        List<GameObject> roots = new List<GameObject>();
        BuildCommon(roots);
        StorytellerAction story = Root("NewGame", roots).AddComponent<StorytellerAction>();
        story.m_OnEvent = "NewGame";
        story.m_LocalEventsOnly = false;
        story.m_SavePersistence = true;
        story.m_StartRunning = a_Region == GameRegion.Ship;
        BehaviourAction walk = Root("Walk", roots).AddComponent<BehaviourAction>();
        walk.m_OnEvent = "NewGame,Loaded";
        walk.m_LocalEventsOnly = false;
        walk.m_BehaviourType = typeof(PathBehaviour).Name;
        Activate(roots);
    }

    /// <summary>
    /// What every scene holds: the camera rig; the boot, sending "Loaded" when a save is being
    /// restored and "NewGame" otherwise; the level with its walkable floor; the interface; and the
    /// spawner of Albert and Baxter. The boot wakes after the camera, which its singletons need, and
    /// before the level, so no controls are checked before the characters exist.
    /// </summary>
    static GameStateStart BuildCommon(List<GameObject> a_Roots)
    {
        GameObject rig = Root("CameraController", a_Roots);
        CameraController controller = rig.AddComponent<CameraController>();
        controller.PostMaterial = new Material((Shader)null);
        Camera main = Assets.Child(rig, "Main Camera").AddComponent<Camera>();
        main.gameObject.tag = "MainCamera";
        Assets.Set(controller, "m_MainCamera", main);
        Assets.Set(controller, "m_MicroCamera", Assets.Child(rig, "Micro Camera").AddComponent<Camera>());
        Assets.Set(controller, "m_PauseCamera", Assets.Child(rig, "Pause Camera").AddComponent<Camera>());
        Assets.Set(controller, "m_PauseBackgroundEffect", rig.AddComponent<PauseBackgroundEffect>());
        Assets.Set(controller, "m_MicroBackgroundEffect", rig.AddComponent<MicroBackgroundEffect>());
        GameObject curtain = Assets.Child(main.gameObject, "Fade");
        curtain.AddComponent<SpriteRenderer>();
        Fade fade = main.gameObject.AddComponent<Fade>();
        fade.m_FadeInTween = FadeTween(curtain, 0f);
        fade.m_FadeOutTween = FadeTween(curtain, 1f);

        GameStateStart start = Root("GameStateStart", a_Roots).AddComponent<GameStateStart>();
        Assets.Set(start, "m_LoadEvent", "Loaded");
        Assets.Set(start, "m_NotLoadEvent", "NewGame");

        GameObject levelObject = Root("Level", a_Roots);
        levelObject.AddComponent<Pathfinding>();
        levelObject.AddComponent<Level>();
        PathfindingNode left = FloorNode(levelObject, -4f);
        PathfindingNode right = FloorNode(levelObject, 4f);
        left.m_Connections.Add(right);
        right.m_Connections.Add(left);

        GameObject interfaceObject = Root("Interface", a_Roots);
        Interface ui = interfaceObject.AddComponent<Interface>();
        ui.m_WorldInterface = Assets.Child(interfaceObject, "World").transform;
        ui.m_DialogueGroup = Assets.Child(interfaceObject, "Dialogue").transform;
        ui.m_PointerGroup = Assets.Child(interfaceObject, "Pointers").transform;
        ui.m_WarningGroup = Assets.Child(interfaceObject, "Warnings").transform;
        ui.m_SpeechTemplate = Assets.Speech;
        ui.m_PauseViewTemplate = Assets.PauseView;
        ui.m_PopupPrefab = Assets.Popup;
        ui.m_WarningTemplate = Assets.Warning;
        ui.m_DescriptionTemplate = Assets.Description;

        SpawnCharacters spawn = Root("SpawnCharacters", a_Roots).AddComponent<SpawnCharacters>();
        spawn.m_Spawn.Add(new SpawnCharacterInfo() { m_CharacterPrefab = Assets.Albert, m_SpawnLocation = new Vector2(-1f, 0f), m_Facing = Facing.Right });
        spawn.m_Spawn.Add(new SpawnCharacterInfo() { m_CharacterPrefab = Assets.Baxter, m_SpawnLocation = new Vector2(1f, 0f), m_Facing = Facing.Left });
        return start;
    }

    static AutoTweenProperties FadeTween(GameObject a_Curtain, float a_Alpha)
    {
        return new AutoTweenProperties() { m_Object = a_Curtain, m_Action = TweenAction.AlphaX, m_TargetValue = a_Alpha, m_Time = 0.5f };
    }

    static PathfindingNode FloorNode(GameObject a_Level, float a_X)
    {
        PathfindingNode node = Assets.Child(a_Level, "Floor").AddComponent<PathfindingNode>();
        node.transform.position = new Vector3(a_X, 0f, 0f);
        node.m_Type.Add(PathfindingNode.Type.Floor);
        return node;
    }

    /// <summary>
    /// A UnityEventAction on a_Object that calls a_Call on the local event a_Event.
    /// </summary>
    static void Listen(GameObject a_Object, string a_Event, UnityEngine.Events.UnityAction a_Call)
    {
        UnityEventAction action = a_Object.AddComponent<UnityEventAction>();
        action.m_OnEvent = a_Event;
        UnityEngine.Events.UnityEvent call = new UnityEngine.Events.UnityEvent();
        call.AddListener(a_Call);
        Assets.Set(action, "m_Event", call);
    }

    static GameObject Root(string a_Name, List<GameObject> a_Roots)
    {
        GameObject root = new GameObject(a_Name);
        root.SetActive(false);
        a_Roots.Add(root);
        return root;
    }

    /// <summary>
    /// Wakes the roots in the order they were built.
    /// </summary>
    static void Activate(List<GameObject> a_Roots)
    {
        a_Roots.ForEach(r => r.SetActive(true));
    }
}

// Stand-in for the Unity engine (UnityEngine): Engine, the frame loop the host and tests drive (messages, coroutines, deferred destroy, scene loads). Draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Runs frames in Unity's order: pending Start, FixedUpdate, Update, coroutines, animation
    /// events, LateUpdate, end-of-frame coroutines, deferred Destroy, scene loads, then Input and
    /// Time advance.
    /// </summary>
    public static class Engine
    {
        /// <summary>Unscaled seconds one frame lasts.</summary>
        public static float FrameTime = 1f / 60f;

        /// <summary>Set by Application.Quit().</summary>
        public static bool QuitRequested;

        private static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<ScriptableObject> s_ScriptableObjects = new List<ScriptableObject>();
        private static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, double>> s_PendingDestroy = new List<KeyValuePair<Object, double>>();
        private static readonly List<KeyValuePair<Action, double>> s_Timed = new List<KeyValuePair<Action, double>>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> s_MethodCache = new Dictionary<(Type, string, int), MethodInfo>();
        private static readonly Dictionary<string, Type> s_TypeCache = new Dictionary<string, Type>();
        private static bool s_InEndOfFrame;
        private static int s_RemovedSinceCompact;

        // =====================================================================
        // Host API
        // =====================================================================

        /// <summary>Destroys every object, clears scenes, coroutines, Time, Input and registered assets.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_GameObjects.ToArray())
            {
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null)
                {
                    DestroyNow(go);
                }
            }
            foreach (ScriptableObject so in s_ScriptableObjects.ToArray())
            {
                DestroyNow(so);
            }
            s_GameObjects.Clear();
            s_Behaviours.Clear();
            s_ScriptableObjects.Clear();
            s_PendingStart.Clear();
            s_Coroutines.Clear();
            s_PendingDestroy.Clear();
            s_Timed.Clear();
            s_InEndOfFrame = false;
            QuitRequested = false;
            Time.ResetClock();
            Input.ResetAll();
            Resources.ResetAssets();
            SceneManager.ResetScenes();
            PlayerPrefs.DropCache();
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            ComponentGlobals.Reset();
        }

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            Time.BeginFrame(FrameTime);

            RunPendingStarts();
            // FixedUpdate runs exactly once per frame here whenever timeScale is above zero. Unity
            // instead runs it zero or more times per frame to keep pace with Time.fixedDeltaTime.
            if (Time.timeScale > 0f)
            {
                Time.s_InFixedStep = true;
                CallOnAll("FixedUpdate");
                Time.s_InFixedStep = false;
            }
            CallOnAll("Update");
            ResumeCoroutines();
            RunTimed();
            CallOnAll("LateUpdate");
            s_InEndOfFrame = true;
            ResumeEndOfFrameCoroutines();
            s_InEndOfFrame = false;
            ProcessDestroys();
            SceneManager.ProcessPendingLoads();

            Input.AdvanceFrame();
            Time.EndFrame(FrameTime);
            Compact();
        }

        /// <summary>Runs a_Count frames.</summary>
        public static void Frames(int a_Count)
        {
            for (int i = 0; i < a_Count; i++)
            {
                Frame();
            }
        }

        /// <summary>Runs as many frames as a_Seconds of unscaled time take (rounded up).</summary>
        public static void Seconds(float a_Seconds)
        {
            int count = (int)Math.Ceiling(a_Seconds / FrameTime - 1e-4);
            Frames(Math.Max(count, 0));
        }

        /// <summary>Calls the message method on every enabled MonoBehaviour of a_Target that defines it (as SendMessage).</summary>
        public static void Send(GameObject a_Target, string a_Message, object a_Argument = null)
        {
            if (Object.IsNull(a_Target))
            {
                return;
            }
            // This stub skips disabled behaviours and drops a message that no method handles
            // without a word. Unity's SendMessage also calls disabled scripts and, by default,
            // logs an error when nothing receives the message.
            foreach (Component component in a_Target.m_Components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour == null || behaviour.m_Destroyed || !behaviour.m_Enabled)
                {
                    continue;
                }
                MethodInfo method = FindMethod(behaviour.GetType(), a_Message, 1) ?? FindMethod(behaviour.GetType(), a_Message, 0);
                if (method == null)
                {
                    continue;
                }
                object[] args = method.GetParameters().Length == 1 ? new object[] { a_Argument } : null;
                Call(behaviour, method, args);
            }
        }

        /// <summary>Sends OnTransformChildrenChanged to a_Parent's object once a child joins or leaves it, if that object is active.</summary>
        internal static void ChildrenChanged(Transform a_Parent)
        {
            if (a_Parent != null && a_Parent.m_GameObject.activeInHierarchy && a_Parent.m_GameObject.IsLive)
            {
                Send(a_Parent.m_GameObject, "OnTransformChildrenChanged");
            }
        }

        /// <summary>Sends a message to every active GameObject in the scenes, as Unity does for application events.</summary>
        public static void SendToAll(string a_Message, object a_Argument = null)
        {
            foreach (GameObject go in LiveGameObjects().ToArray())
            {
                if (go.activeInHierarchy)
                {
                    Send(go, a_Message, a_Argument);
                }
            }
        }

        /// <summary>
        /// Creates an empty prefab root: a GameObject in no scene whose scripts (and those of children
        /// parented under it) get no messages; Instantiate makes live copies. Parent children first, then
        /// add components, so they do not wake up before joining the prefab.
        /// </summary>
        public static GameObject CreatePrefab(string a_Name)
        {
            GameObject go = new GameObject(a_Name);
            go.m_IsPrefab = true;
            return go;
        }

        /// <summary>
        /// Creates a ScriptableObject asset as the editor would have saved it: a_Fill sets its fields
        /// before it wakes, so its Awake and OnEnable see them, as those of a loaded asset do.
        /// </summary>
        public static T CreateAsset<T>(Action<T> a_Fill) where T : ScriptableObject
        {
            return (T)CreateAsset(typeof(T), a => a_Fill((T)a));
        }

        internal static ScriptableObject CreateAsset(Type a_Type, Action<ScriptableObject> a_Fill)
        {
            ScriptableObject asset = (ScriptableObject)Activator.CreateInstance(a_Type, true);
            Serialization.FillDefaults(asset);
            a_Fill(asset);
            RegisterScriptableObject(asset);
            AwakenScriptableObject(asset);
            return asset;
        }

        internal static void MakePrefab(GameObject a_Root)
        {
            if (a_Root.m_IsPrefab)
            {
                return;
            }
            bool wasActive = a_Root.activeInHierarchy && a_Root.IsLive;
            a_Root.m_IsPrefab = true;
            if (wasActive)
            {
                HierarchyActiveChanged(a_Root, false);
            }
        }

        // =====================================================================
        // Registries
        // =====================================================================

        internal static void RegisterGameObject(GameObject a_Object)
        {
            s_GameObjects.Add(a_Object);
        }

        internal static void RegisterComponent(Component a_Component)
        {
            MonoBehaviour behaviour = a_Component as MonoBehaviour;
            if (behaviour != null)
            {
                s_Behaviours.Add(behaviour);
            }
        }

        internal static void RegisterScriptableObject(ScriptableObject a_Object)
        {
            s_ScriptableObjects.Add(a_Object);
        }

        internal static IEnumerable<GameObject> LiveGameObjects()
        {
            foreach (GameObject go in s_GameObjects.ToArray())
            {
                if (go.IsLive)
                {
                    yield return go;
                }
            }
        }

        internal static List<GameObject> RootsOf(SceneData a_Scene)
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in s_GameObjects)
            {
                if (!go.m_Destroyed && !go.m_IsPrefab && go.m_Transform.m_Parent == null && go.m_Scene == a_Scene)
                {
                    roots.Add(go);
                }
            }
            return roots;
        }

        internal static IEnumerable<Object> FindObjects(Type a_Type, bool a_IncludeInactive)
        {
            if (typeof(GameObject).IsAssignableFrom(a_Type) && a_Type != typeof(Object))
            {
                foreach (GameObject go in LiveGameObjects())
                {
                    if (a_IncludeInactive || go.activeInHierarchy)
                    {
                        yield return go;
                    }
                }
                yield break;
            }
            if (typeof(Component).IsAssignableFrom(a_Type) || a_Type.IsAssignableFrom(typeof(Component)))
            {
                foreach (GameObject go in LiveGameObjects())
                {
                    if (!a_IncludeInactive && !go.activeInHierarchy)
                    {
                        continue;
                    }
                    foreach (Component component in go.m_Components.ToArray())
                    {
                        if (!component.m_Destroyed && a_Type.IsInstanceOfType(component))
                        {
                            yield return component;
                        }
                    }
                }
            }
            if (typeof(ScriptableObject).IsAssignableFrom(a_Type) || a_Type.IsAssignableFrom(typeof(ScriptableObject)))
            {
                foreach (ScriptableObject so in s_ScriptableObjects.ToArray())
                {
                    if (!so.m_Destroyed && a_Type.IsInstanceOfType(so))
                    {
                        yield return so;
                    }
                }
            }
        }

        internal static Type FindTypeByName(string a_Name)
        {
            if (string.IsNullOrEmpty(a_Name))
            {
                return null;
            }
            Type found;
            lock (s_TypeCache)
            {
                if (s_TypeCache.TryGetValue(a_Name, out found))
                {
                    return found;
                }
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type type in types)
                {
                    if (type != null && (type.FullName == a_Name || type.Name == a_Name))
                    {
                        found = type;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            if (found != null)
            {
                lock (s_TypeCache)
                {
                    s_TypeCache[a_Name] = found;
                }
            }
            return found;
        }

        // =====================================================================
        // Messages
        // =====================================================================

        /// <summary>Finds a message method by name, most-derived first, public or not, with a_ParameterCount parameters.</summary>
        internal static MethodInfo FindMethod(Type a_Type, string a_Name, int a_ParameterCount)
        {
            (Type, string, int) key = (a_Type, a_Name, a_ParameterCount);
            MethodInfo found;
            if (s_MethodCache.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type type = a_Type; type != null && type != typeof(MonoBehaviour) && type != typeof(ScriptableObject) && type != typeof(Object); type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == a_Name && !method.IsGenericMethodDefinition && method.GetParameters().Length == a_ParameterCount)
                    {
                        found = method;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            s_MethodCache[key] = found;
            return found;
        }

        internal static void CallMessage(Object a_Target, string a_Message)
        {
            MethodInfo method = FindMethod(a_Target.GetType(), a_Message, 0);
            if (method != null)
            {
                Call(a_Target, method, null);
            }
        }

        private static void Call(Object a_Target, MethodInfo a_Method, object[] a_Args)
        {
            try
            {
                object result = a_Method.Invoke(a_Target, a_Args);
                // Any message method that returns an IEnumerator becomes a coroutine here, Update
                // and Awake included. Unity accepts only some messages, such as Start, as
                // coroutines, and logs an error for an Update that is one.
                IEnumerator routine = result as IEnumerator;
                MonoBehaviour behaviour = a_Target as MonoBehaviour;
                if (routine != null && behaviour != null && !behaviour.m_Destroyed && behaviour.gameObject.activeInHierarchy)
                {
                    StartCoroutine(behaviour, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, a_Target);
            }
            catch (Exception e)
            {
                Debug.LogException(e, a_Target);
            }
        }

        private static bool CanReceiveFrameMessages(MonoBehaviour a_Behaviour)
        {
            return !a_Behaviour.m_Destroyed && a_Behaviour.m_Enabled && a_Behaviour.m_Started
                && a_Behaviour.m_GameObject.activeInHierarchy && a_Behaviour.m_GameObject.IsLive;
        }

        private static void CallOnAll(string a_Message)
        {
            foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
            {
                if (!CanReceiveFrameMessages(behaviour))
                {
                    continue;
                }
                MethodInfo method = FindMethod(behaviour.GetType(), a_Message, 0);
                if (method != null)
                {
                    Call(behaviour, method, null);
                }
            }
        }

        private static void RunPendingStarts()
        {
            for (int pass = 0; pass < 1000 && s_PendingStart.Count > 0; pass++)
            {
                MonoBehaviour[] pending = s_PendingStart.ToArray();
                s_PendingStart.Clear();
                foreach (MonoBehaviour behaviour in pending)
                {
                    behaviour.m_StartQueued = false;
                    if (behaviour.m_Started || behaviour.m_Destroyed || !behaviour.m_Enabled
                        || !behaviour.m_GameObject.activeInHierarchy || !behaviour.m_GameObject.IsLive)
                    {
                        continue;
                    }
                    behaviour.m_Started = true;
                    CallMessage(behaviour, "Start");
                }
            }
        }

        /// <summary>
        /// Brings a behaviour's messages in line with its state: Awake once its object is active,
        /// OnEnable/OnDisable as enabled-and-active changes, and queues Start.
        /// </summary>
        internal static void SyncBehaviour(MonoBehaviour a_Behaviour)
        {
            if (a_Behaviour.m_Destroyed || a_Behaviour.m_GameObject == null)
            {
                return;
            }
            GameObject go = a_Behaviour.m_GameObject;
            bool active = go.activeInHierarchy && go.IsLive;
            if (active && !a_Behaviour.m_Awoken)
            {
                a_Behaviour.m_Awoken = true;
                CallMessage(a_Behaviour, "Awake");
                if (a_Behaviour.m_Destroyed)
                {
                    return;
                }
                active = go.activeInHierarchy && go.IsLive;
            }
            bool shouldBeEnabled = active && a_Behaviour.m_Enabled && a_Behaviour.m_Awoken;
            if (shouldBeEnabled && !a_Behaviour.m_OnEnableCalled)
            {
                a_Behaviour.m_OnEnableCalled = true;
                if (!a_Behaviour.m_Started && !a_Behaviour.m_StartQueued)
                {
                    a_Behaviour.m_StartQueued = true;
                    s_PendingStart.Add(a_Behaviour);
                }
                CallMessage(a_Behaviour, "OnEnable");
            }
            else if (!shouldBeEnabled && a_Behaviour.m_OnEnableCalled)
            {
                a_Behaviour.m_OnEnableCalled = false;
                CallMessage(a_Behaviour, "OnDisable");
            }
        }

        /// <summary>Called when a GameObject's activeInHierarchy (or being live) changes.</summary>
        internal static void HierarchyActiveChanged(GameObject a_Root, bool a_NowActive)
        {
            List<GameObject> hierarchy = new List<GameObject>();
            CollectHierarchy(a_Root, hierarchy);
            foreach (GameObject go in hierarchy)
            {
                if (go.m_Destroyed)
                {
                    continue;
                }
                if (!a_NowActive)
                {
                    foreach (Component component in go.m_Components.ToArray())
                    {
                        MonoBehaviour behaviour = component as MonoBehaviour;
                        if (behaviour != null)
                        {
                            StopAllCoroutines(behaviour);
                        }
                    }
                }
                foreach (Component component in go.m_Components.ToArray())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null)
                    {
                        SyncBehaviour(behaviour);
                    }
                }
            }
        }

        internal static void CollectHierarchy(GameObject a_Root, List<GameObject> a_Into)
        {
            a_Into.Add(a_Root);
            foreach (Transform child in a_Root.m_Transform.m_Children.ToArray())
            {
                CollectHierarchy(child.m_GameObject, a_Into);
            }
        }

        internal static void AwakenScriptableObject(ScriptableObject a_Object)
        {
            if (!a_Object.m_Awoken)
            {
                a_Object.m_Awoken = true;
                CallMessage(a_Object, "Awake");
            }
            if (!a_Object.m_OnEnableCalled && !a_Object.m_Destroyed)
            {
                a_Object.m_OnEnableCalled = true;
                CallMessage(a_Object, "OnEnable");
            }
        }

        /// <summary>Calls a_Action in the frame a_Delay seconds of game time on, after the coroutines (where animation events come).</summary>
        internal static void After(float a_Delay, Action a_Action)
        {
            s_Timed.Add(new KeyValuePair<Action, double>(a_Action, Time.s_Time + a_Delay));
        }

        private static void RunTimed()
        {
            Predicate<KeyValuePair<Action, double>> due = t => t.Value <= Time.s_Time + 1e-6;
            List<KeyValuePair<Action, double>> calls = s_Timed.FindAll(due);
            s_Timed.RemoveAll(due);
            calls.ForEach(t => t.Key());
        }

        // =====================================================================
        // Destroy
        // =====================================================================

        internal static void QueueDestroy(Object a_Object, float a_Delay)
        {
            double when = a_Delay > 0f ? Time.s_Time + a_Delay : double.NegativeInfinity;
            s_PendingDestroy.Add(new KeyValuePair<Object, double>(a_Object, when));
        }

        private static void ProcessDestroys()
        {
            if (s_PendingDestroy.Count == 0)
            {
                return;
            }
            List<KeyValuePair<Object, double>> due = new List<KeyValuePair<Object, double>>();
            for (int i = 0; i < s_PendingDestroy.Count; i++)
            {
                if (s_PendingDestroy[i].Value <= Time.s_Time + 1e-6)
                {
                    due.Add(s_PendingDestroy[i]);
                    s_PendingDestroy.RemoveAt(i);
                    i--;
                }
            }
            foreach (KeyValuePair<Object, double> entry in due)
            {
                DestroyNow(entry.Key);
            }
        }

        internal static void DestroyNow(Object a_Object)
        {
            if (Object.IsNull(a_Object))
            {
                return;
            }
            GameObject go = a_Object as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            Component component = a_Object as Component;
            if (component != null)
            {
                DestroyComponent(component);
                return;
            }
            ScriptableObject so = a_Object as ScriptableObject;
            if (so != null)
            {
                if (so.m_OnEnableCalled)
                {
                    so.m_OnEnableCalled = false;
                    CallMessage(so, "OnDisable");
                }
                if (so.m_Awoken)
                {
                    CallMessage(so, "OnDestroy");
                }
                s_ScriptableObjects.Remove(so);
            }
            MarkDestroyed(a_Object);
        }

        private static void MarkDestroyed(Object a_Object)
        {
            a_Object.m_Destroyed = true;
            Object.ForgetInstanceID(a_Object.m_InstanceID);
            s_RemovedSinceCompact++;
        }

        private static void DestroyGameObject(GameObject a_Root)
        {
            List<GameObject> hierarchy = new List<GameObject>();
            CollectHierarchy(a_Root, hierarchy);
            // OnDisable for everything that was enabled, then OnDestroy for everything awoken.
            foreach (GameObject go in hierarchy)
            {
                foreach (Component component in go.m_Components.ToArray())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null && !behaviour.m_Destroyed)
                    {
                        StopAllCoroutines(behaviour);
                        if (behaviour.m_OnEnableCalled)
                        {
                            behaviour.m_OnEnableCalled = false;
                            CallMessage(behaviour, "OnDisable");
                        }
                    }
                }
            }
            // OnDestroy goes from the last object to the first: children before their parent, later siblings first.
            for (int i = hierarchy.Count - 1; i >= 0; i--)
            {
                foreach (Component component in hierarchy[i].m_Components.ToArray())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null && !behaviour.m_Destroyed)
                    {
                        StopAllCoroutines(behaviour);
                        if (behaviour.m_Awoken)
                        {
                            CallMessage(behaviour, "OnDestroy");
                        }
                    }
                }
            }
            Transform parent = a_Root.m_Transform.m_Parent;
            if (parent != null)
            {
                parent.m_Children.Remove(a_Root.m_Transform);
            }
            // Objects parented into the hierarchy by OnDestroy calls are destroyed too.
            hierarchy.Clear();
            CollectHierarchy(a_Root, hierarchy);
            foreach (GameObject go in hierarchy)
            {
                foreach (Component component in go.m_Components)
                {
                    if (!component.m_Destroyed)
                    {
                        MarkDestroyed(component);
                    }
                }
                if (!go.m_Destroyed)
                {
                    MarkDestroyed(go);
                }
            }
            ChildrenChanged(parent);
        }

        private static void DestroyComponent(Component a_Component)
        {
            if (a_Component is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            // Removing a component here ignores RequireComponent. Unity refuses, with an error, to
            // remove a component that another component on the same object depends on.
            MonoBehaviour behaviour = a_Component as MonoBehaviour;
            if (behaviour != null)
            {
                StopAllCoroutines(behaviour);
                if (behaviour.m_OnEnableCalled)
                {
                    behaviour.m_OnEnableCalled = false;
                    CallMessage(behaviour, "OnDisable");
                }
                if (behaviour.m_Awoken && !behaviour.m_Destroyed)
                {
                    CallMessage(behaviour, "OnDestroy");
                }
            }
            if (a_Component.m_GameObject != null)
            {
                a_Component.m_GameObject.m_Components.Remove(a_Component);
            }
            MarkDestroyed(a_Component);
        }

        private static void Compact()
        {
            if (s_RemovedSinceCompact == 0)
            {
                return;
            }
            s_RemovedSinceCompact = 0;
            s_GameObjects.RemoveAll(go => go.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_ScriptableObjects.RemoveAll(so => so.m_Destroyed);
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        // =====================================================================
        // Coroutines
        // =====================================================================

        internal static Coroutine StartCoroutine(MonoBehaviour a_Owner, IEnumerator a_Routine)
        {
            Coroutine coroutine = new Coroutine(a_Owner, a_Routine);
            s_Coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutine(Coroutine a_Coroutine)
        {
            if (a_Coroutine == null || a_Coroutine.m_Done)
            {
                return;
            }
            a_Coroutine.m_Done = true;
            if (a_Coroutine.m_Child != null)
            {
                StopCoroutine(a_Coroutine.m_Child);
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour a_Owner)
        {
            foreach (Coroutine coroutine in s_Coroutines)
            {
                if (ReferenceEquals(coroutine.m_Owner, a_Owner))
                {
                    coroutine.m_Done = true;
                }
            }
        }

        private static void Step(Coroutine a_Coroutine)
        {
            if (a_Coroutine.m_Done)
            {
                return;
            }
            a_Coroutine.m_Wait = Coroutine.WaitKind.Running;
            bool moved;
            try
            {
                moved = a_Coroutine.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e, a_Coroutine.m_Owner);
                Finish(a_Coroutine);
                return;
            }
            if (a_Coroutine.m_Done)
            {
                return;
            }
            if (!moved)
            {
                Finish(a_Coroutine);
                return;
            }
            SetWait(a_Coroutine, a_Coroutine.m_Routine.Current);
        }

        private static void Finish(Coroutine a_Coroutine)
        {
            a_Coroutine.m_Done = true;
            if (a_Coroutine.m_Child != null)
            {
                StopCoroutine(a_Coroutine.m_Child);
            }
            List<Coroutine> waiters = a_Coroutine.m_Waiters;
            a_Coroutine.m_Waiters = null;
            if (waiters == null)
            {
                return;
            }
            foreach (Coroutine waiter in waiters)
            {
                if (!waiter.m_Done && waiter.m_Wait == Coroutine.WaitKind.Coroutine && waiter.m_WaitObject == a_Coroutine)
                {
                    waiter.m_Child = null;
                    Step(waiter);
                }
            }
        }

        private static void SetWait(Coroutine a_Coroutine, object a_Yielded)
        {
            int frame = Time.frameCount;
            a_Coroutine.m_WaitFrame = frame;
            a_Coroutine.m_WaitObject = a_Yielded;
            WaitForSeconds seconds = a_Yielded as WaitForSeconds;
            if (seconds != null)
            {
                a_Coroutine.m_Wait = Coroutine.WaitKind.Seconds;
                a_Coroutine.m_WaitUntil = Time.s_Time + seconds.m_Seconds;
                return;
            }
            if (a_Yielded is WaitForEndOfFrame)
            {
                a_Coroutine.m_Wait = Coroutine.WaitKind.EndOfFrame;
                a_Coroutine.m_WaitFrame = s_InEndOfFrame ? frame + 1 : frame;
                return;
            }
            Coroutine other = a_Yielded as Coroutine;
            if (other != null)
            {
                WaitOn(a_Coroutine, other);
                return;
            }
            AsyncOperation operation = a_Yielded as AsyncOperation;
            if (operation != null)
            {
                a_Coroutine.m_Wait = Coroutine.WaitKind.Async;
                return;
            }
            CustomYieldInstruction custom = a_Yielded as CustomYieldInstruction;
            if (custom != null)
            {
                a_Coroutine.m_Wait = Coroutine.WaitKind.Custom;
                return;
            }
            IEnumerator nested = a_Yielded as IEnumerator;
            if (nested != null)
            {
                Coroutine child = new Coroutine(a_Coroutine.m_Owner, nested);
                s_Coroutines.Add(child);
                a_Coroutine.m_Child = child;
                a_Coroutine.m_Wait = Coroutine.WaitKind.Coroutine;
                a_Coroutine.m_WaitObject = child;
                Step(child);
                if (!a_Coroutine.m_Done && a_Coroutine.m_WaitObject == child)
                {
                    WaitOn(a_Coroutine, child);
                }
                return;
            }
            // null and anything else: the next frame.
            a_Coroutine.m_Wait = Coroutine.WaitKind.NextFrame;
        }

        private static void WaitOn(Coroutine a_Coroutine, Coroutine a_Other)
        {
            a_Coroutine.m_WaitFrame = Time.frameCount;
            if (a_Other.m_Done)
            {
                // Finished already: carry on next frame.
                a_Coroutine.m_Wait = Coroutine.WaitKind.NextFrame;
                a_Coroutine.m_Child = null;
                return;
            }
            a_Coroutine.m_Wait = Coroutine.WaitKind.Coroutine;
            a_Coroutine.m_WaitObject = a_Other;
            if (a_Other.m_Waiters == null)
            {
                a_Other.m_Waiters = new List<Coroutine>();
            }
            a_Other.m_Waiters.Add(a_Coroutine);
        }

        private static void ResumeCoroutines()
        {
            int frame = Time.frameCount;
            foreach (Coroutine coroutine in s_Coroutines.ToArray())
            {
                if (coroutine.m_Done || coroutine.m_WaitFrame >= frame)
                {
                    continue;
                }
                bool ready = false;
                switch (coroutine.m_Wait)
                {
                    case Coroutine.WaitKind.NextFrame:
                        ready = true;
                        break;
                    case Coroutine.WaitKind.Seconds:
                        ready = Time.s_Time >= coroutine.m_WaitUntil - 1e-5;
                        break;
                    case Coroutine.WaitKind.Async:
                        ready = ((AsyncOperation)coroutine.m_WaitObject).isDone;
                        break;
                    case Coroutine.WaitKind.Custom:
                        ready = !((CustomYieldInstruction)coroutine.m_WaitObject).keepWaiting;
                        break;
                    case Coroutine.WaitKind.Coroutine:
                        // A waited-on coroutine stopped from outside does not resume its waiter
                        // in Finish; the waiter goes on here once it is gone.
                        Coroutine other = coroutine.m_WaitObject as Coroutine;
                        ready = other == null || other.m_Done;
                        break;
                }
                if (ready)
                {
                    coroutine.m_Child = null;
                    Step(coroutine);
                }
            }
        }

        private static void ResumeEndOfFrameCoroutines()
        {
            int frame = Time.frameCount;
            foreach (Coroutine coroutine in s_Coroutines.ToArray())
            {
                if (!coroutine.m_Done && coroutine.m_Wait == Coroutine.WaitKind.EndOfFrame && coroutine.m_WaitFrame <= frame)
                {
                    Step(coroutine);
                }
            }
        }
    }
}

// Stand-in for the Unity engine (UnityEngine): Resources, assets the host registers in code or files under Resources.Root. Draws nothing.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Loads assets by path: a registered asset first; else for TextAsset a file Root/path.txt (.csv,
    /// .json, .xml); else for a ScriptableObject type a file Root/path.json holding its serialized
    /// fields plus "$type": "ClassName" (an object field may name another asset by its path). Loaded
    /// assets are cached until Engine.Reset.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        private static readonly string[] s_TextExtensions = { ".txt", ".csv", ".json", ".xml", ".bytes" };

        /// <summary>Folder the file-backed assets are read from.</summary>
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>
        /// Host API: makes an asset loadable at a_Path. A GameObject registered here becomes a prefab:
        /// it leaves the scene and its scripts get no messages (Instantiate makes live copies).
        /// </summary>
        public static void Register(string a_Path, Object a_Asset)
        {
            s_Registered[Normalize(a_Path)] = a_Asset;
            GameObject go = a_Asset as GameObject;
            if (go == null && a_Asset is Component)
            {
                go = ((Component)a_Asset).gameObject;
            }
            if (go != null)
            {
                Engine.MakePrefab(go.transform.root.gameObject);
            }
        }

        internal static void ResetAssets()
        {
            s_Registered.Clear();
            s_Loaded.Clear();
        }

        private static string Normalize(string a_Path)
        {
            return (a_Path ?? string.Empty).Replace('\\', '/').Trim('/');
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = Normalize(path);
            Object registered;
            if (s_Registered.TryGetValue(key, out registered) && registered)
            {
                Object fitting = Fit(registered, systemTypeInstance);
                if (fitting != null)
                {
                    return fitting;
                }
            }
            Object loaded;
            if (s_Loaded.TryGetValue(key, out loaded) && loaded)
            {
                Object fitting = Fit(loaded, systemTypeInstance);
                if (fitting != null)
                {
                    return fitting;
                }
            }
            string basePath = Path.Combine(Root, key.Replace('/', Path.DirectorySeparatorChar));
            foreach (string extension in s_TextExtensions)
            {
                string file = basePath + extension;
                if (File.Exists(file))
                {
                    Object asset = LoadFile(file, key, systemTypeInstance);
                    if (asset != null)
                    {
                        return asset;
                    }
                }
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> result = new List<T>();
            foreach (Object asset in LoadAll(path, typeof(T)))
            {
                result.Add((T)asset);
            }
            return result.ToArray();
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string folder = Normalize(path);
            List<Object> result = new List<Object>();
            HashSet<string> seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (KeyValuePair<string, Object> entry in s_Registered)
            {
                if (folder.Length == 0 || entry.Key.StartsWith(folder + "/", StringComparison.OrdinalIgnoreCase) || string.Equals(entry.Key, folder, StringComparison.OrdinalIgnoreCase))
                {
                    Object fitting = entry.Value ? Fit(entry.Value, systemTypeInstance) : null;
                    if (fitting != null)
                    {
                        result.Add(fitting);
                        seen.Add(entry.Key);
                    }
                }
            }
            string directory = Path.Combine(Root, folder.Replace('/', Path.DirectorySeparatorChar));
            if (Directory.Exists(directory))
            {
                List<string> files = new List<string>(Directory.GetFiles(directory, "*", SearchOption.AllDirectories));
                files.Sort(StringComparer.Ordinal);
                foreach (string file in files)
                {
                    string extension = Path.GetExtension(file).ToLowerInvariant();
                    if (Array.IndexOf(s_TextExtensions, extension) < 0)
                    {
                        continue;
                    }
                    string relative = Path.GetRelativePath(Root, file).Replace('\\', '/');
                    string key = relative.Substring(0, relative.Length - extension.Length);
                    if (!seen.Add(key))
                    {
                        continue;
                    }
                    Object asset;
                    if (s_Loaded.TryGetValue(key, out asset) && asset)
                    {
                        asset = Fit(asset, systemTypeInstance);
                    }
                    else
                    {
                        asset = LoadFile(file, key, systemTypeInstance);
                    }
                    if (asset != null)
                    {
                        result.Add(asset);
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>The asset as a_Type: itself, its GameObject, or a component of it; else null.</summary>
        private static Object Fit(Object a_Asset, Type a_Type)
        {
            if (a_Type.IsInstanceOfType(a_Asset))
            {
                return a_Asset;
            }
            GameObject go = a_Asset as GameObject;
            if (go == null && a_Asset is Component)
            {
                go = ((Component)a_Asset).gameObject;
            }
            if (go == null)
            {
                return null;
            }
            if (a_Type.IsInstanceOfType(go))
            {
                return go;
            }
            return go.GetComponent(a_Type);
        }

        private static Object LoadFile(string a_File, string a_Key, Type a_Type)
        {
            string text;
            try
            {
                text = File.ReadAllText(a_File);
            }
            catch (IOException e)
            {
                Debug.LogException(e);
                return null;
            }
            bool isJson = a_File.EndsWith(".json", StringComparison.OrdinalIgnoreCase);
            if (isJson && !a_Type.IsAssignableFrom(typeof(TextAsset)))
            {
                // A .json file requested as a type that TextAsset does not fit is built as a
                // ScriptableObject, whereas Unity only ever gives a .json file under Resources as
                // a TextAsset.
                return JsonUtility.ScriptableObjectFromJson(text, a_Type, a =>
                {
                    a.name = Path.GetFileName(a_Key);
                    s_Loaded[a_Key] = a;
                });
            }
            if (isJson && a_Type != typeof(TextAsset) && a_Type != typeof(Object))
            {
                return null;
            }
            if (!a_Type.IsAssignableFrom(typeof(TextAsset)))
            {
                return null;
            }
            TextAsset textAsset = new TextAsset(text);
            textAsset.name = Path.GetFileName(a_Key);
            s_Loaded[a_Key] = textAsset;
            return textAsset;
        }
    }
}

// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in <persistentDataPath>/PlayerPrefs.json. Draws nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Small saved settings. Stored in the file PlayerPrefs.json under Application.persistentDataPath as
    /// {"ints":{...},"floats":{...},"strings":{...}}, written on Save() and on every change.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> s_Ints;
        private static Dictionary<string, float> s_Floats;
        private static Dictionary<string, string> s_Strings;
        private static string s_LoadedFrom;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath ?? string.Empty, "PlayerPrefs.json"); }
        }

        /// <summary>Forgets the values in memory; the next access reads the file again.</summary>
        internal static void DropCache()
        {
            s_LoadedFrom = null;
        }

        private static void EnsureLoaded()
        {
            string path = FilePath;
            // The cache is tied to the file path, so a change to Application.persistentDataPath
            // makes the next access read another file; Unity keeps its saved settings in platform
            // storage that does not depend on persistentDataPath.
            if (s_LoadedFrom == path && s_Ints != null)
            {
                return;
            }
            s_LoadedFrom = path;
            s_Ints = new Dictionary<string, int>();
            s_Floats = new Dictionary<string, float>();
            s_Strings = new Dictionary<string, string>();
            if (!File.Exists(path))
            {
                return;
            }
            try
            {
                using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path)))
                {
                    JsonElement root = document.RootElement;
                    JsonElement section;
                    if (root.TryGetProperty("ints", out section))
                    {
                        foreach (JsonProperty property in section.EnumerateObject())
                        {
                            s_Ints[property.Name] = property.Value.GetInt32();
                        }
                    }
                    if (root.TryGetProperty("floats", out section))
                    {
                        foreach (JsonProperty property in section.EnumerateObject())
                        {
                            s_Floats[property.Name] = property.Value.GetSingle();
                        }
                    }
                    if (root.TryGetProperty("strings", out section))
                    {
                        foreach (JsonProperty property in section.EnumerateObject())
                        {
                            s_Strings[property.Name] = property.Value.GetString();
                        }
                    }
                }
            }
            catch (Exception e) when (e is JsonException || e is IOException || e is InvalidOperationException || e is FormatException)
            {
                Debug.LogWarning("PlayerPrefs: could not read " + path + ": " + e.Message);
            }
        }

        public static void Save()
        {
            EnsureLoaded();
            string path = FilePath;
            try
            {
                string directory = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                using (MemoryStream stream = new MemoryStream())
                {
                    using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
                    {
                        writer.WriteStartObject();
                        writer.WriteStartObject("ints");
                        foreach (KeyValuePair<string, int> entry in s_Ints)
                        {
                            writer.WriteNumber(entry.Key, entry.Value);
                        }
                        writer.WriteEndObject();
                        writer.WriteStartObject("floats");
                        foreach (KeyValuePair<string, float> entry in s_Floats)
                        {
                            if (float.IsFinite(entry.Value))
                            {
                                writer.WriteNumber(entry.Key, entry.Value);
                            }
                        }
                        writer.WriteEndObject();
                        writer.WriteStartObject("strings");
                        foreach (KeyValuePair<string, string> entry in s_Strings)
                        {
                            writer.WriteString(entry.Key, entry.Value);
                        }
                        writer.WriteEndObject();
                        writer.WriteEndObject();
                    }
                    File.WriteAllBytes(path, stream.ToArray());
                }
            }
            catch (IOException e)
            {
                Debug.LogWarning("PlayerPrefs: could not write " + path + ": " + e.Message);
            }
            catch (UnauthorizedAccessException e)
            {
                Debug.LogWarning("PlayerPrefs: could not write " + path + ": " + e.Message);
            }
        }

        private static void RemoveEverywhere(string a_Key)
        {
            s_Ints.Remove(a_Key);
            s_Floats.Remove(a_Key);
            s_Strings.Remove(a_Key);
        }

        public static void SetInt(string key, int value)
        {
            EnsureLoaded();
            RemoveEverywhere(key);
            s_Ints[key] = value;
            // The file is written again on each SetInt, SetString and DeleteKey, whereas Unity
            // writes its saved settings to disk only on Save() or when the application quits.
            Save();
        }

        public static int GetInt(string key, int defaultValue)
        {
            EnsureLoaded();
            int value;
            return s_Ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            EnsureLoaded();
            RemoveEverywhere(key);
            s_Strings[key] = value ?? string.Empty;
            Save();
        }

        public static string GetString(string key, string defaultValue)
        {
            EnsureLoaded();
            string value;
            return s_Strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static bool HasKey(string key)
        {
            EnsureLoaded();
            return s_Ints.ContainsKey(key) || s_Floats.ContainsKey(key) || s_Strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            EnsureLoaded();
            RemoveEverywhere(key);
            Save();
        }
    }
}

// Stand-in for the Unity engine (UnityEngine): Material (named property values and keywords) and Shader (names and global values). Nothing is rendered.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        private static readonly HashSet<string> s_GlobalKeywords = new HashSet<string>();
        private static readonly Dictionary<string, float> s_GlobalFloats = new Dictionary<string, float>();
        private static readonly Dictionary<string, Color> s_GlobalColors = new Dictionary<string, Color>();
        private static readonly Dictionary<string, Texture> s_GlobalTextures = new Dictionary<string, Texture>();

        /// <summary>The shader of that name (made on first request, then the same one).</summary>
        public static Shader Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            Shader shader;
            // An unknown name makes and caches a new shader here, so Find never returns null for a
            // non-null name, whereas Unity's Shader.Find returns null when no shader has that
            // name.
            if (!s_Shaders.TryGetValue(name, out shader))
            {
                shader = new Shader();
                shader.name = name;
                s_Shaders[name] = shader;
            }
            return shader;
        }

        public static void EnableKeyword(string keyword) { s_GlobalKeywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { s_GlobalKeywords.Remove(keyword); }

        public static void SetGlobalFloat(string name, float value) { s_GlobalFloats[name] = value; }

        public static void SetGlobalTexture(string name, Texture value) { s_GlobalTextures[name] = value; }

        /// <summary>Clears the global keywords and values (for resets between runs).</summary>
        internal static void ResetGlobals()
        {
            s_GlobalKeywords.Clear();
            s_GlobalFloats.Clear();
            s_GlobalColors.Clear();
            s_GlobalTextures.Clear();
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        private readonly Dictionary<string, bool> m_Keywords = new Dictionary<string, bool>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : string.Empty;
        }

        /// <summary>A copy of the source's shader, values and keywords.</summary>
        public Material(Material source)
        {
            if (source == null)
            {
                return;
            }
            shader = source.shader;
            name = source.name;
            renderQueue = source.renderQueue;
            foreach (KeyValuePair<string, float> pair in source.m_Floats)
            {
                m_Floats[pair.Key] = pair.Value;
            }
            foreach (KeyValuePair<string, Color> pair in source.m_Colors)
            {
                m_Colors[pair.Key] = pair.Value;
            }
            foreach (KeyValuePair<string, Texture> pair in source.m_Textures)
            {
                m_Textures[pair.Key] = pair.Value;
            }
            foreach (string keyword in source.m_Keywords.Keys)
            {
                m_Keywords[keyword] = true;
            }
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = -1;

        /// <summary>The "_Color" property (white until set).</summary>
        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        /// <summary>True when the property has been given a value (the host declares a material's properties by setting them).</summary>
        public bool HasProperty(string name)
        {
            // Unity's Material.HasProperty instead asks whether the material's shader declares the
            // property, whether or not it has been set.
            return name != null && (m_Floats.ContainsKey(name) || m_Colors.ContainsKey(name) || m_Textures.ContainsKey(name));
        }

        public void SetFloat(string name, float value) { m_Floats[name] = value; }
        public float GetFloat(string name)
        {
            float value;
            return m_Floats.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetColor(string name, Color value) { m_Colors[name] = value; }
        public Color GetColor(string name)
        {
            Color value;
            if (m_Colors.TryGetValue(name, out value))
            {
                return value;
            }
            return name == "_Color" ? Color.white : Color.clear;
        }

        public void SetTexture(string name, Texture value) { m_Textures[name] = value; }

        public void EnableKeyword(string keyword) { m_Keywords[keyword] = true; }
        public void DisableKeyword(string keyword) { m_Keywords.Remove(keyword); }
    }
}

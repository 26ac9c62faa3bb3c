// Stand-in for the Unity engine (UnityEngine): TextMesh (3D text), TextAnchor, TextAlignment, FontStyle and Font. They hold their settings and draw nothing.
using System;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8
    }

    /// <summary>A font asset: only its name and the names of the system fonts it stands for.</summary>
    public class Font : Object
    {
        public Font()
        {
            fontNames = new string[0];
        }

        public string[] fontNames { get; set; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = string.Empty;
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
        public float characterSize { get; set; } = 1f;
        public float lineSpacing { get; set; } = 1f;
        public Font font { get; set; }
    }
}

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

    public enum TextAlignment
    {
        Left = 0,
        Center = 1,
        Right = 2
    }

    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3
    }

    /// <summary>A font asset: only its name and the names of the system fonts it stands for.</summary>
    public class Font : Object
    {
        public Font()
        {
            fontNames = new string[0];
        }

        public Font(string name)
        {
            this.name = name;
            fontNames = new string[] { name };
        }

        public string[] fontNames { get; set; }
        public int fontSize { get; set; }
        public Material material { get; set; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = string.Empty;
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
        public float characterSize { get; set; } = 1f;
        public float lineSpacing { get; set; } = 1f;
        public float offsetZ { get; set; }
        public float tabSize { get; set; } = 4f;
        public bool richText { get; set; } = true;
        public TextAnchor anchor { get; set; } = TextAnchor.UpperLeft;
        public TextAlignment alignment { get; set; } = TextAlignment.Left;
        public FontStyle fontStyle { get; set; }
        public Font font { get; set; }
    }
}

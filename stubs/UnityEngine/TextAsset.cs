// Stand-in for the Unity engine (UnityEngine): TextAsset, text loaded from a file (see Resources). Draws nothing.
using System.Text;

namespace UnityEngine
{
    /// <summary>A text file as an asset.</summary>
    public class TextAsset : Object
    {
        private readonly string m_Text;

        public TextAsset() : this(string.Empty)
        {
        }

        public TextAsset(string text)
        {
            m_Text = text ?? string.Empty;
        }

        public string text
        {
            get { return m_Text; }
        }

        public override string ToString()
        {
            return m_Text;
        }
    }
}

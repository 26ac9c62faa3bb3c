// Stand-in for the Unity engine (UnityEngine): Sprite, a rectangle of a texture with a pivot; gives its size in world units. Draws nothing.
using System;

namespace UnityEngine
{
    public class Sprite : Object
    {
        private Rect m_Rect;
        private Vector2 m_Pivot;
        private float m_PixelsPerUnit = 100f;

        /// <summary>The box in local units, centred relative to the pivot.</summary>
        public Bounds bounds
        {
            get
            {
                Vector2 size = new Vector2(m_Rect.width, m_Rect.height) / m_PixelsPerUnit;
                Vector2 center = (new Vector2(m_Rect.width, m_Rect.height) * 0.5f - m_Pivot) / m_PixelsPerUnit;
                return new Bounds(new Vector3(center.x, center.y, 0f), new Vector3(size.x, size.y, 0.2f));
            }
        }
    }
}

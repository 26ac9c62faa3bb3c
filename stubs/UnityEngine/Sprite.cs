// Stand-in for the Unity engine (UnityEngine): Sprite, a rectangle of a texture with a pivot; gives its size in world units. Draws nothing.
using System;

namespace UnityEngine
{
    public class Sprite : Object
    {
        private Rect m_Rect;
        private Vector2 m_Pivot;
        private float m_PixelsPerUnit = 100f;

        /// <summary>A sprite of a_Rect (pixels) of the texture; a_Pivot is normalised (0.5, 0.5 = centre).</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.m_Rect = rect;
            sprite.m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            sprite.m_PixelsPerUnit = pixelsPerUnit > 0f ? pixelsPerUnit : 100f;
            return sprite;
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        public Texture2D texture { get; private set; }

        /// <summary>The area in the texture, in pixels.</summary>
        public Rect rect { get { return m_Rect; } }

        public Rect textureRect { get { return m_Rect; } }

        /// <summary>The pivot in pixels from the lower-left corner of rect.</summary>
        public Vector2 pivot { get { return m_Pivot; } }

        public float pixelsPerUnit { get { return m_PixelsPerUnit; } }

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

// Stand-in for the Unity engine (UnityEngine): Rect, an axis-aligned 2D rectangle (x, y = minimum corner).
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Rect : IEquatable<Rect>
    {
        /// <summary>
        /// In Unity x, y, width and height are properties over private fields; here they are public
        /// fields.
        /// </summary>
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public Vector2 size
        {
            get { return new Vector2(width, height); }
            set
            {
                width = value.x;
                height = value.y;
            }
        }

        /// <summary>The centre; setting it moves the rectangle and keeps its size.</summary>
        public Vector2 center
        {
            get { return new Vector2(x + width / 2f, y + height / 2f); }
            set
            {
                x = value.x - width / 2f;
                y = value.y - height / 2f;
            }
        }

        /// <summary>Setting a side moves only that side.</summary>
        public float xMin
        {
            get { return x; }
            set
            {
                float oldMax = xMax;
                x = value;
                width = oldMax - x;
            }
        }

        public float yMin
        {
            get { return y; }
            set
            {
                float oldMax = yMax;
                y = value;
                height = oldMax - y;
            }
        }

        public float xMax
        {
            get { return width + x; }
            set { width = value - x; }
        }

        public float yMax
        {
            get { return height + y; }
            set { height = value - y; }
        }

        public static bool operator ==(Rect lhs, Rect rhs)
        {
            return lhs.Equals(rhs);
        }

        public static bool operator !=(Rect lhs, Rect rhs)
        {
            return !lhs.Equals(rhs);
        }

        public override bool Equals(object other)
        {
            return other is Rect rect && Equals(rect);
        }

        public bool Equals(Rect other)
        {
            return x == other.x && y == other.y && width == other.width && height == other.height;
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (width.GetHashCode() << 2) ^ (y.GetHashCode() >> 2) ^ (height.GetHashCode() >> 1);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
        }
    }
}

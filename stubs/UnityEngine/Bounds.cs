// Stand-in for the Unity engine (UnityEngine): Bounds, an axis-aligned box given by centre and extents (half size).
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Bounds : IEquatable<Bounds>
    {
        [SerializeField] private Vector3 m_Center;
        [SerializeField] private Vector3 m_Extent;

        public Bounds(Vector3 center, Vector3 size)
        {
            m_Center = center;
            m_Extent = size * 0.5f;
        }

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Extent * 2f; } set { m_Extent = value * 0.5f; } }
        public Vector3 extents { get { return m_Extent; } set { m_Extent = value; } }
        public Vector3 min { get { return m_Center - m_Extent; } set { SetMinMax(value, max); } }
        public Vector3 max { get { return m_Center + m_Extent; } set { SetMinMax(min, value); } }

        public void SetMinMax(Vector3 min, Vector3 max)
        {
            m_Extent = (max - min) * 0.5f;
            m_Center = min + m_Extent;
        }

        public void Encapsulate(Vector3 point)
        {
            SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
        }

        public static bool operator ==(Bounds lhs, Bounds rhs)
        {
            return lhs.center == rhs.center && lhs.extents == rhs.extents;
        }

        public static bool operator !=(Bounds lhs, Bounds rhs)
        {
            return !(lhs == rhs);
        }

        public override bool Equals(object other)
        {
            return other is Bounds bounds && Equals(bounds);
        }

        public bool Equals(Bounds other)
        {
            return m_Center.Equals(other.m_Center) && m_Extent.Equals(other.m_Extent);
        }

        public override int GetHashCode()
        {
            return m_Center.GetHashCode() ^ (m_Extent.GetHashCode() << 2);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "Center: {0}, Extents: {1}", m_Center, m_Extent);
        }
    }
}

// Stand-in for the Unity engine (UnityEngine): Renderer and its kinds (SpriteRenderer, MeshRenderer, LineRenderer). They hold their settings and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private bool m_Enabled = true;
        private Material m_SharedMaterial;
        /// <summary>Whether m_SharedMaterial is this renderer's own copy (a clone makes its own again).</summary>
        [NonSerialized]
        private bool m_MaterialInstanced;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        /// <summary>The shared material; assigning it drops this renderer's own copy.</summary>
        public Material sharedMaterial
        {
            get { return m_SharedMaterial; }
            set
            {
                m_SharedMaterial = value;
                m_MaterialInstanced = false;
            }
        }

        /// <summary>This renderer's own material: copied from the shared one on first use (a default one when there is none).</summary>
        public Material material
        {
            get
            {
                if (!m_MaterialInstanced)
                {
                    Material source = m_SharedMaterial;
                    m_SharedMaterial = source != null ? new Material(source) : new Material(Shader.Find(DefaultShaderName));
                    if (source != null)
                    {
                        m_SharedMaterial.name = source.name + " (Instance)";
                    }
                    m_MaterialInstanced = true;
                }
                return m_SharedMaterial;
            }
            set
            {
                m_SharedMaterial = value;
                m_MaterialInstanced = true;
            }
        }

        internal virtual string DefaultShaderName
        {
            get { return "Standard"; }
        }

        /// <summary>World-space box of what is drawn: the local box moved, rotated and scaled by the transform.</summary>
        public Bounds bounds
        {
            get { return WorldBounds(); }
        }

        internal virtual Bounds WorldBounds()
        {
            return TransformBounds(transform, LocalBounds());
        }

        /// <summary>The box in the object's own space; a point at the origin by default.</summary>
        internal virtual Bounds LocalBounds()
        {
            return new Bounds(Vector3.zero, Vector3.zero);
        }

        internal static Bounds TransformBounds(Transform a_Transform, Bounds a_Local)
        {
            Matrix4x4 matrix = a_Transform.localToWorldMatrix;
            Vector3 center = matrix.MultiplyPoint3x4(a_Local.center);
            Vector3 extents = a_Local.extents;
            Vector3 worldExtents = new Vector3(
                Math.Abs(matrix.m00) * extents.x + Math.Abs(matrix.m01) * extents.y + Math.Abs(matrix.m02) * extents.z,
                Math.Abs(matrix.m10) * extents.x + Math.Abs(matrix.m11) * extents.y + Math.Abs(matrix.m12) * extents.z,
                Math.Abs(matrix.m20) * extents.x + Math.Abs(matrix.m21) * extents.y + Math.Abs(matrix.m22) * extents.z);
            return new Bounds(center, worldExtents * 2f);
        }
    }

    public enum SpriteDrawMode
    {
        Simple = 0,
        Sliced = 1,
        Tiled = 2
    }

    public class SpriteRenderer : Renderer
    {
        private Vector2 m_Size = Vector2.one;
        private bool m_SizeSet;

        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public SpriteDrawMode drawMode { get; set; }

        internal override string DefaultShaderName
        {
            get { return "Sprites/Default"; }
        }

        internal override Bounds LocalBounds()
        {
            if (sprite == null)
            {
                return new Bounds(Vector3.zero, Vector3.zero);
            }
            Bounds local = sprite.bounds;
            if (drawMode != SpriteDrawMode.Simple && m_SizeSet)
            {
                local.size = new Vector3(m_Size.x, m_Size.y, local.size.z);
            }
            Vector3 center = local.center;
            if (flipX)
            {
                center.x = -center.x;
            }
            if (flipY)
            {
                center.y = -center.y;
            }
            local.center = center;
            return local;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        private readonly List<Vector3> m_Positions = new List<Vector3>();
        private Gradient m_ColorGradient = new Gradient();

        public bool useWorldSpace { get; set; } = true;
        public int numCapVertices { get; set; }
        public int numCornerVertices { get; set; }

        /// <summary>Number of points; growing adds points at the origin, shrinking drops the last ones.</summary>
        public int positionCount
        {
            get { return m_Positions.Count; }
            set
            {
                int count = Math.Max(0, value);
                while (m_Positions.Count > count)
                {
                    m_Positions.RemoveAt(m_Positions.Count - 1);
                }
                while (m_Positions.Count < count)
                {
                    m_Positions.Add(Vector3.zero);
                }
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Count)
            {
                Debug.LogError("LineRenderer.SetPosition index " + index + " out of bounds (count " + m_Positions.Count + ")");
                return;
            }
            m_Positions[index] = position;
        }

        /// <summary>A copy of the colour gradient along the line; assigning stores a copy.</summary>
        public Gradient colorGradient
        {
            get { return m_ColorGradient.Copy(); }
            set { m_ColorGradient = value != null ? value.Copy() : new Gradient(); }
        }

        /// <summary>Colour at the start of the line (the gradient's first key).</summary>
        public Color startColor
        {
            get { return m_ColorGradient.Evaluate(0f); }
            set { SetEndColors(value, endColor); }
        }

        /// <summary>Colour at the end of the line (the gradient's last key).</summary>
        public Color endColor
        {
            get { return m_ColorGradient.Evaluate(1f); }
            set { SetEndColors(startColor, value); }
        }

        private void SetEndColors(Color a_Start, Color a_End)
        {
            m_ColorGradient.SetKeys(
                new GradientColorKey[] { new GradientColorKey(a_Start, 0f), new GradientColorKey(a_End, 1f) },
                new GradientAlphaKey[] { new GradientAlphaKey(a_Start.a, 0f), new GradientAlphaKey(a_End.a, 1f) });
        }

        internal override string DefaultShaderName
        {
            get { return "Sprites/Default"; }
        }

        internal override Bounds LocalBounds()
        {
            if (m_Positions.Count == 0 || useWorldSpace)
            {
                return new Bounds(Vector3.zero, Vector3.zero);
            }
            Bounds local = new Bounds(m_Positions[0], Vector3.zero);
            foreach (Vector3 position in m_Positions)
            {
                local.Encapsulate(position);
            }
            return local;
        }

        /// <summary>Box around the points (taken as world positions when useWorldSpace).</summary>
        internal override Bounds WorldBounds()
        {
            if (useWorldSpace && m_Positions.Count > 0)
            {
                Bounds world = new Bounds(m_Positions[0], Vector3.zero);
                foreach (Vector3 position in m_Positions)
                {
                    world.Encapsulate(position);
                }
                return world;
            }
            return base.WorldBounds();
        }
    }
}

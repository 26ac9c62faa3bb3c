// Stand-in for the Unity engine (UnityEngine): LayerMask, a bit mask of layers, with a fixed table of the layer names the game uses.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        [SerializeField] private int m_Mask;

        /// <summary>Layer numbers by name: Unity's built-in layers and the game's own layers from 8 on.</summary>
        private static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int>
        {
            { "Default", 0 },
            { "TransparentFX", 1 },
            { "Ignore Raycast", 2 },
            { "Water", 4 },
            { "UI", 5 },
            { "Sections", 8 },
            { "Micros", 9 },
            { "MicroSelection", 10 },
            { "Dialogue", 11 },
            { "Pause", 12 },
            { "PointerRegion", 13 },
            { "Mining", 14 },
        };

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        /// <summary>The layer number of a name, or -1 when no layer has that name.</summary>
        public static int NameToLayer(string layerName)
        {
            int layer;
            if (layerName != null && s_Layers.TryGetValue(layerName, out layer))
            {
                return layer;
            }
            return -1;
        }
    }
}

// Stand-in for the Unity engine (UnityEngine): one reset for the static settings of the math and component stand-ins (physics gravity and flags, shader globals, gizmo state, random seed).
namespace UnityEngine
{
    internal static class ComponentGlobals
    {
        /// <summary>Puts the static settings back to Unity's defaults (for Engine.Reset between runs).</summary>
        internal static void Reset()
        {
            Physics2D.gravity = new Vector2(0f, -9.81f);
            Physics2D.autoSimulation = true;
            Physics2D.queriesHitTriggers = true;
            Physics2D.queriesStartInColliders = true;
            Physics.gravity = new Vector3(0f, -9.81f, 0f);
            Shader.ResetGlobals();
            Gizmos.color = Color.white;
            Gizmos.matrix = Matrix4x4.identity;
            RenderTexture.active = null;
        }
    }
}

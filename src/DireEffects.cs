/*
 * A single entry point that switches the screen effects on its object on or off by type. Each
 * requested type, or every type when All is used, is routed to the matching effect component on
 * this object.
 */
using UnityEngine;

public class DireEffects : DeepSingleton<DireEffects>
{
    public enum Type
    {
        None,
        GlitchSymbols,
        RotateCamera,
        RippleScreen,
        GreyscaleScreen,
        VignetteScreen,
        WatercolorScreen,
        All = 10,
    }

    public bool m_DebugForceDisabled;
    [System.NonSerialized]
    public Type m_DebugEnableEffect;

    protected override void Awake()
    {
        base.Awake();
        // The fade keyword on the shared post material is turned off when this object wakes.
        MonoSingleton<CameraController>.Instance.PostMaterial.DisableKeyword("POST_FADE");
    }

    public void SetEffectEnabled(Type a_Type, bool a_Enabled)
    {
        // The checks are independent rather than else-if, so All passes through every branch.
        if (this.MatchType(a_Type, Type.GlitchSymbols))
        {
            base.GetComponent<GlitchSymbolsEffect>().SetEnabled(a_Enabled);
        }
        if (this.MatchType(a_Type, Type.RotateCamera))
        {
            base.GetComponent<RotateCameraEffect>().SetEnabled(a_Enabled);
        }
        if (this.MatchType(a_Type, Type.RippleScreen))
        {
            base.GetComponent<RipplePostEffect>().SetEnabled(a_Enabled);
        }
        if (this.MatchType(a_Type, Type.GreyscaleScreen))
        {
            base.GetComponent<GreyscalePostEffect>().SetEnabled(a_Enabled);
        }
        if (this.MatchType(a_Type, Type.VignetteScreen))
        {
            base.GetComponent<VignettePostEffect>().SetEnabled(a_Enabled);
        }
        if (this.MatchType(a_Type, Type.WatercolorScreen))
        {
            base.GetComponent<WatercolorPostEffect>().SetEnabled(a_Enabled);
        }
    }

    /// <summary>
    /// All on either side acts as a wildcard, so SetEffectEnabled(All, true) enables all six
    /// effects; None matches no effect branch.
    /// </summary>
    public bool MatchType(Type a_A, Type a_B)
    {
        return a_A == a_B || a_A == Type.All || a_B == Type.All;
    }
}

/*
 * Ripple screen effect that switches its shader keyword on the shared post material and scales the
 * ripple amplitude by fade progress.
 */
using UnityEngine;

public class RipplePostEffect : DireEffect
{
    public float m_Value = 0.02f;

    public override void SetEnabled(bool a_Enabled, bool a_Fade = true)
    {
        base.SetEnabled(a_Enabled, a_Fade);

        if (MonoSingleton<CameraController>.Instance)
        {
            if (a_Enabled)
            {
                MonoSingleton<CameraController>.Instance.PostMaterial.EnableKeyword("POST_RIPPLE");
            }
            else
            {
                MonoSingleton<CameraController>.Instance.PostMaterial.DisableKeyword("POST_RIPPLE");
            }
        }
    }

    protected override void UpdateInOut(float a_T, bool a_In)
    {
        // Amplitude is progress times the configured value; halfway through a fade with the
        // default 0.02, it is 0.01.
        MonoSingleton<CameraController>.Instance.PostMaterial.SetFloat("_RippleAmplitude", a_T * this.m_Value);
    }
}

/*
 * Vignette screen effect that switches its shader keyword, supplies its vignette texture when
 * enabled, and drives the vignette amount from fade progress.
 */
using UnityEngine;

public class VignettePostEffect : DireEffect
{
    public Texture2D m_Vignette;

    public override void SetEnabled(bool a_Enabled, bool a_Fade = true)
    {
        base.SetEnabled(a_Enabled, a_Fade);

        if (MonoSingleton<CameraController>.Instance)
        {
            if (a_Enabled)
            {
                MonoSingleton<CameraController>.Instance.PostMaterial.EnableKeyword("POST_VIGNETTE");
                // The texture is set on every enable, so a change to the assigned texture takes
                // effect the next time the effect is enabled.
                MonoSingleton<CameraController>.Instance.PostMaterial.SetTexture("_VignetteTex", m_Vignette);
            }
            else
            {
                MonoSingleton<CameraController>.Instance.PostMaterial.DisableKeyword("POST_VIGNETTE");
            }
        }
    }

    protected override void UpdateInOut(float a_T, bool a_In)
    {
        MonoSingleton<CameraController>.Instance.PostMaterial.SetFloat("_VignetteValue", a_T);
    }
}

/*
 * Watercolor screen effect that switches its shader keyword on the shared post material and drives
 * the watercolor amount from fade progress.
 */
using UnityEngine;

public class WatercolorPostEffect : DireEffect
{
    public override void SetEnabled(bool a_Enabled, bool a_Fade = true)
    {
        base.SetEnabled(a_Enabled, a_Fade);

        // With no camera controller the keyword change is skipped, but the base fade state is
        // still updated.
        if (MonoSingleton<CameraController>.Instance)
        {
            Material mat = MonoSingleton<CameraController>.Instance.PostMaterial;
            if (a_Enabled)
            {
                mat.EnableKeyword("POST_WATERCOLOR");
            }
            else
            {
                mat.DisableKeyword("POST_WATERCOLOR");
            }
        }
    }

    protected override void UpdateInOut(float a_T, bool a_In)
    {
        MonoSingleton<CameraController>.Instance.PostMaterial.SetFloat("_WatercolorValue", a_T);
    }
}

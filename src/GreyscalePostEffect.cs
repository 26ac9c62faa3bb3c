/*
 * Greyscale screen effect that switches its shader keyword on the shared post material and drives
 * the greyscale amount from fade progress, 0 to 1.
 */
using UnityEngine;

public class GreyscalePostEffect : DireEffect
{
    public override void SetEnabled(bool a_Enabled, bool a_Fade = true)
    {
        base.SetEnabled(a_Enabled, a_Fade);

        // With no camera controller the keyword change is skipped, but the base fade state is
        // still updated.
        if (MonoSingleton<CameraController>.Instance)
        {
            if (a_Enabled)
            {
                MonoSingleton<CameraController>.Instance.PostMaterial.EnableKeyword("POST_GREYSCALE");
            }
            else
            {
                MonoSingleton<CameraController>.Instance.PostMaterial.DisableKeyword("POST_GREYSCALE");
            }
        }
    }

    protected override void UpdateInOut(float a_T, bool a_In)
    {
        MonoSingleton<CameraController>.Instance.PostMaterial.SetFloat("_GreyscaleValue", a_T);
    }
}

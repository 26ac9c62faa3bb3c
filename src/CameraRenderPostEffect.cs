/*
 * Passes every rendered frame of its camera through the camera controller's shared post-processing
 * material.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraRenderPostEffect : MonoBehaviour
{
    void OnRenderImage(RenderTexture a_Source, RenderTexture a_Destination)
    {
        Graphics.Blit(a_Source, a_Destination, MonoSingleton<CameraController>.Instance.PostMaterial);
    }
}

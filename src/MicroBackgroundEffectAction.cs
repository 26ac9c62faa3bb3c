/*
 * Turns the camera's micro background blur and ink effects on or off together, following m_Show.
 */
using UnityEngine;

public class MicroBackgroundEffectAction : SingleAction
{
    [SerializeField]
    private bool m_Show = false;

    public override void OnAction()
    {
        base.OnAction();
        
        MonoSingleton<CameraController>.Instance.MicroBackgroundEffect.RunBlur(m_Show);
        MonoSingleton<CameraController>.Instance.MicroBackgroundEffect.RunInk(m_Show);
    }
}

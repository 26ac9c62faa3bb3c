/*
 * Redirects the camera when fired. It either follows characters of one identity, or follows
 * everyone while looking at a fixed point, and can also remove constraints and snap at once.
 */
using UnityEngine;

public class CameraFocusAction : SingleAction
{
    public Transform m_FocusPoint;
    public Identity m_FocusCharacter;
    public bool m_Snap;
    public bool m_RemoveConstraints;

    public override void OnAction()
    {
        base.OnAction();

        if (MonoSingleton<CameraController>.Instantiated)
        {
            if (this.m_RemoveConstraints)
            {
                MonoSingleton<CameraController>.Instance.IsConstrained = false;
            }

            // Choosing a character clears any earlier focus override. Without a level, this branch
            // is skipped and the focus-point branch runs.
            if (this.m_FocusCharacter != Identity.None && MonoSingleton<Level>.Instantiated)
            {
                MonoSingleton<CameraController>.Instance.FollowCharacters(MonoSingleton<Level>.Instance.GetCharacters(this.m_FocusCharacter));
                MonoSingleton<CameraController>.Instance.FocusOverride = null;
            }
            else
            {
                if (MonoSingleton<Level>.Instantiated)
                {
                    MonoSingleton<CameraController>.Instance.FollowCharacters(MonoSingleton<Level>.Instance.GetCharacters(Identity.All));
                }
                // If no focus point is assigned, the override is set to null.
                MonoSingleton<CameraController>.Instance.FocusOverride = this.m_FocusPoint;
            }

            if (this.m_Snap)
            {
                MonoSingleton<CameraController>.Instance.UpdatePosition(true);
            }
        }
    }
}

/*
 * Shows or hides the pause menu through the scene's Interface, following m_Pause.
 */
using UnityEngine;

public class PauseAction : SingleAction
{
    [SerializeField]
    private bool m_Pause = true;

    public override void OnAction()
    {
        SceneSingleton<Interface>.Instance.ShowPauseMenu(m_Pause);
    }
}

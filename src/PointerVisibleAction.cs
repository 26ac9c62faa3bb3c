/*
 * Shows or hides input pointers for the given identity through the Controls singleton.
 */
using UnityEngine;

public class PointerVisibleAction : SingleAction
{
    public Identity m_Identity;

    public bool m_Visible;

    public override void OnAction()
    {
        DeepSingleton<Controls>.Instance.SetPointersVisible(m_Identity, m_Visible);
    }
}

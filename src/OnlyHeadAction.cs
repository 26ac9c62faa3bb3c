/*
 * Sets the only-head flag on every level character matching m_Identity, which defaults to All.
 */
using UnityEngine;


public class OnlyHeadAction : SingleAction
{
    public Identity m_Identity = Identity.All;
    public bool m_OnlyHead = true;

    public override void OnAction()
    {
        base.OnAction();

        MonoSingleton<Level>.Instance.GetCharacters(m_Identity).ForEach(c =>
        {
            c.IsOnlyHead = m_OnlyHead;
        });
    }
}

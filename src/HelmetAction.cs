/*
 * Shows or hides helmets on every level character matching m_Identity, which defaults to All.
 */
using UnityEngine;

public class HelmetAction : SingleAction
{
    public Identity m_Identity = Identity.All;
    public bool m_Show = true;

    public override void OnAction()
    {
        base.OnAction();

        MonoSingleton<Level>.Instance.GetCharacters(m_Identity).ForEach(c =>
        {
            c.Helmet = m_Show;
        });
    }
}

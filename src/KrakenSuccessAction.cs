/*
 * When triggered, disables every behaviour on all characters in the level. It then adds back only
 * the behaviours whose option matches both the character's identity and the current coop type.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class BehaviourOption
{
    public Identity m_Identity = Identity.All;
    public CoopType m_CoopType = CoopType.All;
    public string m_Behaviour = string.Empty;
}
public class KrakenSuccessAction : SingleAction
{
	public List<BehaviourOption> m_Behaviours = new List<BehaviourOption>();
	
	public override void OnAction ()
	{
        base.OnAction();
        List<Character> lChars = Level.Instance.GetCharacters(Identity.All);
        lChars.ForEach(c =>
        {
            // Disabling first means each character ends up with only the matched behaviours. If
            // several options match, all of their behaviours are added, in list order.
            c.DisableAllBehaviours();
            m_Behaviours.Where(o => o.m_Identity.Match(c.m_Identity)
                && o.m_CoopType.Match(GameState.Instance.CoopType)).ToList().
                ForEach(b => c.AddBehaviour(b.m_Behaviour));
        });
	}
}

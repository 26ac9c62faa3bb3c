/*
 * When triggered, sets the ink-squirt flag on every Octopus under the level to m_SetIsSquirting.
 */
using UnityEngine;
using System.Collections.Generic;

public class SquirtOctopusAction : SingleAction
{
	public bool m_SetIsSquirting;
	
	public override void OnAction ()
	{
		List<Octopus> lOctopuses = new List<Octopus>(Level.Instance.GetComponentsInChildren<Octopus>());
		lOctopuses.ForEach(o => o.m_DoesInkSquirt = m_SetIsSquirting);
	}
	
}

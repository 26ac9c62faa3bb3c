/*
 * Gives the null controller to every character matching m_Identity, then clears the last-used
 * controller record for all identities.
 */
using UnityEngine;

public class RemoveControllerAction : SingleAction
{
	[SerializeField]
	private Identity m_Identity;

	public override void OnAction()
	{
		base.OnAction();
		foreach (Character character in MonoSingleton<Level>.Instance.GetCharacters(m_Identity))
		{
			DeepSingleton<Controls>.Instance.SetController(character.m_Identity, DeepSingleton<Controls>.Instance.NullController);
		}
		DeepSingleton<Controls>.Instance.ClearLastUsedController(Identity.All);
	}
}

/*
 * Makes every character in the level that holds a resource of m_ResourceType drop it through
 * RemoveResource.
 */
using System.Collections.Generic;

public class RemoveResourceAction : SingleAction
{
	public Resource.Type m_ResourceType = Resource.Type.None;

	public override void OnAction()
	{
		List<Character> characters = MonoSingleton<Level>.Instance.GetCharacters(Identity.All);
		foreach (Character character in characters)
		{
			if (character.HasResource(m_ResourceType))
			{
				character.RemoveResource(true, true);
			}
		}
	}
}

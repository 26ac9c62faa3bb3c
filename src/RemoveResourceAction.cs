using System.Collections.Generic;

public class RemoveResourceAction : SingleAction
{
	public Resource.Type m_ResourceType = Resource.Type.None;

	public override void OnAction()
	{
		// Every character holding that resource type drops it.
		List<Character> characters = MonoSingleton<Level>.Instance.GetCharacters(Identity.All);
		foreach (Character item in characters)
		{
			if (item.HasResource(m_ResourceType))
			{
				item.RemoveResource(true, true);
			}
		}
	}
}

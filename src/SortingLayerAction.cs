/*
 * Moves the sprite and line renderers of each listed object onto the named sorting layer. It takes
 * either just the object's own renderers or every one in its hierarchy.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SortingLayerAction : SingleAction
{
	[SerializeField]
	private List<GameObject> m_Objects = new List<GameObject>();

	[SerializeField]
	private string m_SetToLayer = "Default";

	[SerializeField]
	private bool m_Children;

	public override void OnAction()
	{
		base.OnAction();
		foreach (GameObject target in m_Objects)
		{
			List<Renderer> renderers = new List<Renderer>();
			if (m_Children)
			{
				// Inactive children are included, so hidden renderers change layer too.
				renderers.AddRange(from sr in target.GetComponentsInChildren<SpriteRenderer>(true)
					      select sr);
				renderers.AddRange(from sr in target.GetComponentsInChildren<LineRenderer>(true)
					      select sr);
			}
			else
			{
				// Without m_Children, an object that has neither renderer adds nothing and is left
				// unchanged.
				renderers.AddNotNull(target.GetComponent<SpriteRenderer>());
				renderers.AddNotNull(target.GetComponent<LineRenderer>());
			}
			renderers.ForEach(delegate (Renderer r)
			{
				r.sortingLayerName = m_SetToLayer;
			});
		}
	}
}

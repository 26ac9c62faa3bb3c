/*
 * Places the top, lower and fore sails on free ship edges, marks each chosen edge as used, and
 * disables any sail with no free edge before running the base rope setup. The top and lower sails
 * search the placed grid; the fore sail searches every Placement under the layout by world
 * position.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class SailsDecoration : MajorDecoration
{
	public Transform m_TopTransform;
	public Transform m_ForeTransform;
	public Transform m_LowerTransform;

	public override void Setup(ShipLayout a_ShipLayout, Dictionary<Vector2Int, Placement> a_Placed)
	{
		// Picks the highest grid row with a free top edge; if none, FirstOrDefault yields a
		// default pair whose Value is null.
		var topPlacement = a_Placed.Where(kvp => !kvp.Value.m_ExcludeDecorationEdges.Contains(Axis.YPositive)).OrderByDescending(kvp => kvp.Key.y).FirstOrDefault().Value;
		if (topPlacement)
		{
			m_TopTransform.position = topPlacement.GetDecorationPosition(Axis.YPositive);
			// Marks the edge as used so later searches of this placement's list skip it.
			topPlacement.m_ExcludeDecorationEdges.AddOnce(Axis.YPositive);
		}
		else
		{
			Debug.LogWarning("Could not find a section to place the top sails! Disabling ...", gameObject);
			m_TopTransform.gameObject.SetActiveT(false);
		}

		var lowerPlacement = a_Placed.Where(kvp => !kvp.Value.m_ExcludeDecorationEdges.Contains(Axis.YNegative)).OrderBy(kvp => kvp.Key.y).FirstOrDefault().Value;
		if (lowerPlacement)
		{
			m_LowerTransform.position = lowerPlacement.GetDecorationPosition(Axis.YNegative);
			lowerPlacement.m_ExcludeDecorationEdges.AddOnce(Axis.YNegative);
		}
		else
		{
			Debug.LogWarning("Could not find a section to place the lower sails! Disabling ...", gameObject);
			m_LowerTransform.gameObject.SetActiveT(false);
		}

		var placements = a_ShipLayout.GetComponentsInChildren<Placement>();
		// The second sort becomes the primary key: rightmost x wins, and because LINQ sorts are
		// stable, equal x keeps lowest y first.
		var forePlacement = placements
			.Where(p => !p.m_ExcludeDecorationEdges.Contains(Axis.XPositive))
			.OrderBy(p => p.transform.position.y)
			.OrderByDescending(p => p.transform.position.x)
			.FirstOrDefault();
		if (forePlacement)
		{
			m_ForeTransform.position = forePlacement.GetDecorationPosition(Axis.XPositive);
			forePlacement.m_ExcludeDecorationEdges.AddOnce(Axis.XPositive);
		}
		else
		{
			Debug.LogWarning("Could not find a section to place the forward sails! Disabling ...", gameObject);
			m_ForeTransform.gameObject.SetActiveT(false);
		}

		base.Setup(a_ShipLayout, a_Placed);
	}
}

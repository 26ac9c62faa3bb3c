/*
 * Centres the decoration horizontally over the ship's placements and sets it on their highest top
 * edge, then runs the base rope setup.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class FloatingDecoration : MajorDecoration
{
	public override void Setup(ShipLayout a_ShipLayout, Dictionary<Vector2Int, Placement> a_Placed)
	{
		Placement[] placements = a_ShipLayout.GetComponentsInChildren<Placement>();
		// Top edge is centre plus half height; with centres at x -3 and 5 the decoration sits at x
		// 1.
		float highestY = placements.Max(p => p.transform.position.y + (p.Size.y * 0.5f));

		float leftMostX = placements.Min(p => p.transform.position.x);
		float rightMostX = placements.Max(p => p.transform.position.x);

		transform.position = new Vector3((leftMostX + rightMostX) * 0.5f, highestY, 0f);

		base.Setup(a_ShipLayout, a_Placed);
	}
}

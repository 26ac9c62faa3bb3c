/*
 * Attaches rope ends from each rope container to the top edges of the ship's highest placements
 * and matches each rope's draw order to its sprite.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class MajorDecoration : MonoBehaviour
{
	public int m_RopeAttachmentDepth = 2;
	public List<Transform> m_RopesContainers;

	public virtual void Setup(ShipLayout a_ShipLayout, Dictionary<Vector2Int, Placement> a_Placed)
	{
		var extentsX = a_ShipLayout.GetPlacedExtentsX();
		var extentsY = a_ShipLayout.GetPlacedExtentsY();

		var ropeAttachmentSections = new List<Placement>();
		for (int x = extentsX.x; x <= extentsX.y; ++x)
		{
			// Keeps cells in column x within the top m_RopeAttachmentDepth rows of the layout
			// whose section leaves its top edge open; with depth 2 and top row 5, rows 4 and 5
			// qualify.
			var topPositions = a_Placed.Where(kvp => !kvp.Value.GetSection().m_ExcludeDecorationEdges.Contains(Axis.YPositive)
				&& kvp.Key.x == x && kvp.Key.y > extentsY.y - m_RopeAttachmentDepth).ToArray();

			if (topPositions.Length > 0)
			{
				var topY = topPositions.Max(kvp => kvp.Key.y);
				// Dictionary keys are unique, so exactly one cell holds the column's highest y.
				ropeAttachmentSections.Add(topPositions.Single(kvp => kvp.Key.y == topY).Value);
			}
		}

		foreach (var ropesContainer in m_RopesContainers)
		{
			// randomize end placement
			var ropesEnds = ropesContainer.FindAllContaining("End_BYNAME");
			foreach (var end in ropesEnds)
			{
				// Each end is moved onto a random x across the top edge of a randomly chosen
				// attachment placement.
				end.parent = this.transform;
				var section = ropeAttachmentSections.PickRandom();
				end.position = new Vector3(
					section.transform.position.x + Dice.Range(-section.Size.x * 0.5f, section.Size.x * 0.5f),
					section.transform.position.y + section.Size.y * 0.5f);
			}

			// adjust ordering to parent sprite
			var lineRenderers = ropesContainer.GetComponentsInChildren<LineRenderer>().ToList();
			foreach (var line in lineRenderers)
			{
				// GetComponentInParent also checks the line's own object first.
				var parentSprite = line.GetComponentInParent<SpriteRenderer>();
				if (parentSprite)
				{
					line.sortingOrder = parentSprite.sortingOrder;
				}
			}
		}
	}
}

/*
 * Draws editor gizmos when selected: a cyan line one placement cell long along m_Axis, and a
 * yellow wire box for each fill position.
 */
using System.Collections.Generic;
using UnityEngine;

public class InterestDecoration : MonoBehaviour
{
	private void OnDrawGizmosSelected()
	{
		var placementSize = new Vector2(1.5f, 1.2f);

		Gizmos.color = Color.cyan;
		Gizmos.DrawLine(transform.position, transform.position + Vector3.Scale(placementSize, m_Axis.ToVector3()));

		// draw fill positions
		Gizmos.color = Color.yellow;
		// Fill positions count whole cells from a point half a cell behind the object, so fill
		// (1,0) lands 1.5 units right of that point.
		var gridOrigin = transform.position - Vector3.Scale(placementSize, m_Axis.ToVector3() * 0.5f);
		foreach (var fillPosition in m_FillPositions)
		{
			var cubePos = Vector3.Scale(placementSize, fillPosition.ToVector3());
			Gizmos.DrawWireCube(gridOrigin + cubePos, placementSize);
		}
	}

	public Axis m_Axis;
	public List<Vector2Int> m_FillPositions = new List<Vector2Int>();
}

using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class GridArrangement : Arrangement {
	public Vector2Int m_GridSize = Vector2Int.one;

	public Vector2 size {
		get { return GetComponent<BoxCollider2D>().size; }
		set { GetComponent<BoxCollider2D>().size = value; }
	}

	public override void Arrange (bool a_Snap = false) {
		Vector2 s = GetComponent<BoxCollider2D>().size;
		Vector2 offset = GetComponent<BoxCollider2D>().offset;

		for (int i = 0; i < transform.childCount; i++) {
			Vector2Int gridPos = GetGridCoordinates(i);

			// Maps columns to -0.5..0.5 across the collider; with a grid of 3, columns land at
			// -0.5, 0 and 0.5 times the width. A size of 1 on an axis centres that axis.
			Vector2 distance = new Vector2(m_GridSize.x > 1 ? gridPos.x / ((float)m_GridSize.x - 1) - 0.5f : 0f, m_GridSize.y > 1 ? gridPos.y / ((float)m_GridSize.y - 1) - 0.5f : 0f);

			Vector2 scaledOffset = Vector2.Scale(distance, s) + offset;

			SetPosition(i, scaledOffset, a_Snap);
		}
	}

	protected Vector2Int GetGridCoordinates (int a_Index) {
		// Fills rows left to right; with a width of 4, index 6 gives (2, 1).
		int x = a_Index % m_GridSize.x;
		int y = (a_Index - x) / m_GridSize.x;
		Vector2Int gridPos = new Vector2Int(x, y);

		return gridPos;
	}
}

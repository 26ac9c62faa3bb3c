using System.Linq;
using UnityEngine;

public class DialogueArrangement : GridArrangement {
	[Tooltip("Units in from edges of dialogue.")] public float m_BorderSize = 0.1f;

	public override void Arrange (bool a_Snap = false) {
		base.Arrange(a_Snap);

		// Scales by hierarchy index, not by the ordered list used for positions.
		for (int i = 0; i < transform.childCount; i++) {
			Vector2Int grid = GetGridCoordinates(i);
			var child = transform.GetChild(i);
			
			// Set the child up to true size
			child.localScale = Vector2.one;

			// Get the childs size
			Vector2 childSize = child.GetComponent<Renderer>().bounds.extents * 2; // Via bounds

			// Initial scale is one; we will then scale this to fit into the grid.
			Vector2 scale = Vector2.one;
			// Only inner cells stretch to fill a cell, minus the border on each side; edge and
			// corner pieces keep their natural size along that axis.
			if (grid.x > 0 && grid.x < m_GridSize.x - 1) {
				scale.x = (size.x - m_BorderSize * 2) / childSize.x;
			}
			if (grid.y > 0 && grid.y < m_GridSize.y - 1) {
				scale.y = (size.y - m_BorderSize * 2) / childSize.y;
			}
			child.localScale = scale;
		}
	}
}

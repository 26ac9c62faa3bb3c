/*
 * A ship layout cell of a fixed size that holds one Section child and records which edges are
 * closed to decorations or walls. Decoration code reads its edge positions and marks edges used
 * through the exclusion lists.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class Placement : MonoBehaviour
{
	public Vector2 Size{ get { return m_Size; } }

	[HideInInspector] public bool m_HardLink;
	[HideInInspector] public bool m_SoftLink;
	[HideInInspector] public bool m_BridgeLink;
	[SerializeField] private Vector2 m_Size = Vector2.zero;
	[HideInInspector] public List<Axis> m_ExcludeDecorationEdges = new List<Axis>();
	[HideInInspector] public List<Axis> m_ExcludeWallEdges = new List<Axis>();
	[HideInInspector] public Dictionary<Axis, Vector2> m_DecorationOffset = new Dictionary<Axis, Vector2>();

	public Vector3 GetDecorationPosition(Axis a_Axis)
	{
		var offsetOnAxis = Vector2.zero;
		// TryGetValue leaves the offset at zero when no offset is stored for this axis.
		m_DecorationOffset.TryGetValue(a_Axis, out offsetOnAxis);

		// Half the size along the axis vector; size (2,1) with axis vector (1,0) gives (1,0), the
		// middle of that edge.
		var sizeOnAxis = Vector2.Scale(Size, a_Axis.ToVector2()) * 0.5f;
		return transform.position + (Vector3)(sizeOnAxis + offsetOnAxis);
	}

	public Section GetSection()
	{
		return GetComponentInChildren<Section>();
	}

	public void SetSection(Section a_Section)
	{
		a_Section.transform.parent = transform;
		a_Section.transform.localPosition = Vector3.zero;
		// Zeroing the local position centres the section on the placement.
		this.name = "Placement - " + a_Section.name;
	}

	public void ExcludeEdge(Axis a_Axis, bool a_ExcludeWall)
	{
		// Excluding a wall always excludes decoration on that edge too, but not the reverse.
		m_ExcludeDecorationEdges.AddOnce(a_Axis);
		if (a_ExcludeWall)
		{
			m_ExcludeWallEdges.AddOnce(a_Axis);
		}
	}

	private void OnDrawGizmosSelected()
	{
		foreach (var axis in AxisExtensions.All)
		{
			// draw circles on connecting edges
			if (!m_ExcludeDecorationEdges.Contains(axis))
			{
				Gizmos.color = Color.magenta;
				Gizmos.DrawSphere(transform.position + (Vector3)Vector2.Scale(axis.ToVector2(), Size) * 0.5f, 0.05f);
			}

			// draw circles on impassable edges
			if (!m_ExcludeWallEdges.Contains(axis))
			{
				Gizmos.color = Color.cyan;
				// Cyan markers sit 0.1 above the magenta ones so both stay visible on the same
				// edge.
				Gizmos.DrawSphere(transform.position + (Vector3)Vector2.Scale(axis.ToVector2(), Size) * 0.5f + new Vector3(0f, 0.1f, 0f), 0.05f);
			}
		}
	}
}

using UnityEngine;

/// <summary>
/// A square grid in a micro, aligned with the world axes. Cell (0, 0) is centred on this
/// object's position and cell (x, y) on position + (x, y) * m_CellSize, so neighbouring cells are
/// one step apart in each world direction (as Pipes assumes when it adds an axis to a cell).
/// </summary>
public class MicroGrid : MonoBehaviour
{
	[Tooltip("Width and height of one cell in world units.")]
	public Vector2 m_CellSize = new Vector2(0.5f, 0.5f);
	[Tooltip("Cells NextPoint walks through: columns, rows.")]
	public Vector2Int m_Size = new Vector2Int(4, 4);

	private int m_NextIndex = 0;

	/// <summary>
	/// Cell holding a_Position (the nearest cell centre).
	/// </summary>
	public Vector2Int GetGridPosition(Vector3 a_Position)
	{
		Vector2 local = (Vector2)(a_Position - transform.position);
		return new Vector2Int(Mathf.RoundToInt(local.x / m_CellSize.x), Mathf.RoundToInt(local.y / m_CellSize.y));
	}

	/// <summary>
	/// World centre of cell a_GridPosition, at this object's depth.
	/// </summary>
	private Vector3 GetWorldPosition(Vector2Int a_GridPosition)
	{
		Vector3 origin = transform.position;
		return new Vector3(origin.x + a_GridPosition.x * m_CellSize.x, origin.y + a_GridPosition.y * m_CellSize.y, origin.z);
	}

	/// <summary>
	/// a_Position moved to the centre of its cell; its depth is kept.
	/// </summary>
	public Vector3 SnapToGrid(Vector3 a_Position)
	{
		Vector3 snapped = GetWorldPosition(GetGridPosition(a_Position));
		snapped.z = a_Position.z;
		return snapped;
	}

	/// <summary>
	/// Centre of the next cell, walking the m_Size cells row by row from cell (0, 0) (x first,
	/// then y) and starting over after the last one.
	/// </summary>
	public Vector3 NextPoint()
	{
		int columns = Mathf.Max(1, m_Size.x);
		int count = columns * Mathf.Max(1, m_Size.y);
		int index = m_NextIndex % count;
		m_NextIndex = (index + 1) % count;
		return GetWorldPosition(new Vector2Int(index % columns, index / columns));
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.cyan;
		for (int y = 0; y < m_Size.y; ++y)
		{
			for (int x = 0; x < m_Size.x; ++x)
			{
				Gizmos.DrawWireCube(GetWorldPosition(new Vector2Int(x, y)), new Vector3(m_CellSize.x, m_CellSize.y, 0f));
			}
		}
	}
}

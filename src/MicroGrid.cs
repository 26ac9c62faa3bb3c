using UnityEngine;

/// <summary>
/// A square grid in a micro, aligned with the world axes. Cell (0, 0) is centred on this
/// object's position and cell (x, y) on position + (x, y) * m_CellSize, so neighbouring cells are
/// one step apart in each world direction (as Pipes assumes when it adds an axis to a cell).
/// </summary>
public class MicroGrid : MonoBehaviour
{
	/// <summary>
	/// Width and height of one cell in world units.
	/// </summary>
	private const float m_CellSize = 0.5f;
	/// <summary>
	/// Columns and rows of cells NextPoint walks through.
	/// </summary>
	private const int m_Size = 4;

	private int m_NextIndex = 0;

	/// <summary>
	/// Cell holding a_Position (the nearest cell centre).
	/// </summary>
	public Vector2Int GetGridPosition(Vector3 a_Position)
	{
		Vector2 local = (Vector2)(a_Position - transform.position);
		return new Vector2Int(Mathf.RoundToInt(local.x / m_CellSize), Mathf.RoundToInt(local.y / m_CellSize));
	}

	/// <summary>
	/// World centre of cell a_GridPosition, at this object's depth.
	/// </summary>
	private Vector3 GetWorldPosition(Vector2Int a_GridPosition)
	{
		Vector3 origin = transform.position;
		return new Vector3(origin.x + a_GridPosition.x * m_CellSize, origin.y + a_GridPosition.y * m_CellSize, origin.z);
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
	/// Centre of the next cell, walking the m_Size by m_Size cells row by row from cell (0, 0)
	/// (x first, then y) and starting over after the last one.
	/// </summary>
	public Vector3 NextPoint()
	{
		int count = m_Size * m_Size;
		int index = m_NextIndex % count;
		m_NextIndex = (index + 1) % count;
		return GetWorldPosition(new Vector2Int(index % m_Size, index / m_Size));
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.cyan;
		for (int y = 0; y < m_Size; ++y)
		{
			for (int x = 0; x < m_Size; ++x)
			{
				Gizmos.DrawWireCube(GetWorldPosition(new Vector2Int(x, y)), new Vector3(m_CellSize, m_CellSize, 0f));
			}
		}
	}
}

/*
 * Pathfinding node with type tags, links to other nodes, footstep surfaces, merge settings and
 * climb facing.
 */
using System.Collections.Generic;
using UnityEngine;

public class PathfindingNode : MonoBehaviour
{
	public enum Type
	{
		Any,
		Floor,
		Ceiling,
		Ladder,
		Blocked,
	}

	public bool m_Merge;
	public List<Type> m_Type = new List<Type>();
	public List<PathfindingNode> m_Connections = new List<PathfindingNode>();
	public List<FootstepSurface> m_FootstepSurfaces = new List<FootstepSurface>();
	public float m_MergeRadius = 0.2f;
	public Identity m_Identity = Identity.All;
	public Facing m_ClimbFacing = Facing.Left;

	public List<PathfindingNode> Connections{ get { return m_Connections; } }
	public static List<Type> Any{ get { return m_Any; } }
	public static List<Type> FloorAndLadder{ get { return m_FloorAndLadder; } }
	public static List<Type> Blocked{ get { return m_Blocked; } }
	public Vector2 Position{ get { return transform.position; } }

	public bool IsType(Type a_Type)
	{
		// Any matches every node, even one with no types.
		return m_Type.Contains(a_Type) || a_Type == Type.Any;
	}

	public bool IsType(List<Type> a_Types)
	{
		// True if any listed type matches; an empty list gives false.
		bool result = false;
		foreach (var type in a_Types)
		{
			result |= IsType(type);
		}

		return result;
	}

	private Color GetColor()
	{
		if (m_Type.Count == 0)
		{
			return Color.white;
		}

		var colors = new List<Color>(){Color.white, Color.green, Color.cyan, Color.yellow, Color.red};
		// Colour follows the first type's enum order: white, green, cyan, yellow, red.
		return colors[(int)m_Type[0]];
	}

	/// <summary>
	/// These lists are single shared instances returned by the static properties, so changing one
	/// changes it for every caller.
	/// </summary>
	private static List<Type> m_Any = new List<Type>(){Type.Any};
	private static List<Type> m_FloorAndLadder = new List<Type>(){Type.Floor, Type.Ladder};
	private static List<Type> m_Blocked = new List<Type>(){Type.Blocked};
}

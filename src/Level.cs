using System.Linq;
using UnityEngine;

/// <summary>
/// Scene-wide singleton that answers queries about characters, useables, hitboxes and the path
/// graph. Each query rescans this object's children on every call, and the Pathfinding property
/// calls GetComponent on each access. RequireComponent makes Unity attach a Pathfinding when this
/// component is added.
/// </summary>
[RequireComponent(typeof(Pathfinding))]
public class Level : MonoSingleton<Level>
{
	public Pathfinding Pathfinding { get { return GetComponent<Pathfinding>(); } }
	public Color m_SpeechColor = Color.black;
	public float MaximumUseableDistance = 0.4f;

	void Start()
	{
		// The camera is told to follow only when a CameraController instance exists; it is given
		// every character that Helpers.Match pairs with Identity.All.
		if (MonoSingleton<CameraController>.Instance)
		{
			MonoSingleton<CameraController>.Instance.FollowCharacters(this.GetCharacters(Identity.All));
		}
	}

	public Character GetCharacter(Identity a_Identity)
	{
		// Returns the first match in hierarchy order, or null when nothing matches.
		return GetCharacters(a_Identity).FirstOrDefault();
	}

	public System.Collections.Generic.List<Character> GetCharacters(Identity a_Identity)
	{
		// The true argument includes characters on inactive objects, so callers may receive hidden
		// characters.
		Character[] characters = GetComponentsInChildren<Character>(true);
		System.Collections.Generic.List<Character> returns = new System.Collections.Generic.List<Character>();
		foreach(Character character in characters)
		{
			if (Helpers.Match(character.m_Identity, a_Identity))
			{
				returns.Add(character);
			}
		}
		return returns;
	}

	public Useable GetClosestUseable(Vector2 a_Position, Resource.Type a_FilterType = Resource.Type.Any)
	{
		// Searches under Level.Instance rather than this object. A point qualifies only if its
		// useable is active, it lies strictly within MaximumUseableDistance, and either a
		// requirement matches the filter or the filter is None. With the default 0.4, a point 0.3
		// away qualifies and one exactly 0.4 away does not.
		System.Collections.Generic.List<SelectionPoint> points = new System.Collections.Generic.List<SelectionPoint>(MonoSingleton<Level>.Instance.GetComponentsInChildren<SelectionPoint>());
		points = points.FindAll(s => s.m_Useable.gameObject.activeInHierarchy &&
			Vector3.Distance(s.transform.position, a_Position) < MaximumUseableDistance &&
			(s.m_Useable.m_Require.FirstOrDefault(r => Resource.MatchTypes(r.m_ResourceType, a_FilterType)) != null || a_FilterType == Resource.Type.None));
		if (points.Count <= 0)
		{
			return null;
		}
		// Keeps whichever point is nearer; on an exact tie the later point wins.
		return points.Aggregate((s1, s2) => (Vector3.Distance(s1.transform.position, a_Position) < Vector3.Distance(s2.transform.position, a_Position)) ? s1 : s2).m_Useable;
	}

	public Useable GetHoveredUseable(Vector2 a_Position, Resource.Type a_FilterType = Resource.Type.Any)
	{
		System.Collections.Generic.List<HoverPoint> points = new System.Collections.Generic.List<HoverPoint>(MonoSingleton<Level>.Instance.GetComponentsInChildren<HoverPoint>());
		// Unlike GetClosestUseable, this returns the first overlapping point in hierarchy order,
		// not the nearest.
		HoverPoint hovered = points.FirstOrDefault(h => h.m_Useable.gameObject.activeInHierarchy &&
						h.OverlapPoint(a_Position) &&
						(h.m_Useable.m_Require.FirstOrDefault(r => Resource.MatchTypes(r.m_ResourceType, a_FilterType)) != null || a_FilterType == Resource.Type.None));
		return hovered ? hovered.m_Useable : null;
	}

	public bool Attack(Vector2 a_Position, GameObject a_Attacker)
	{
		bool isHit = false;
		// Without the true argument, hitboxes on inactive objects are not tested.
		Hitbox[] hitboxes = GetComponentsInChildren<Hitbox>();
		foreach(Hitbox hitbox in hitboxes)
		{
			// Bool |= does not short-circuit, so every hitbox still gets IsHit even after an
			// earlier hit.
			isHit |= hitbox.IsHit(a_Position, a_Attacker, true);
		}
		return isHit;
	}
}
public class PathfindingSection
{
	public PathfindingNode m_StartNode;
	public PathfindingNode m_EndNode;
	public bool IsType(PathfindingNode.Type a_Type)
	{
		return true;
	}
}
public class Pathfinding : MonoBehaviour
{
	public float m_BakeCharacterWidth;

	/// <summary>
	/// Merges nearby nodes of the path graph, then pulls each dead-end back by the character width.
	/// </summary>
	public void RunMerge()
	{
		System.Collections.Generic.List<PathfindingNode> nodes = GetComponentsInChildren<PathfindingNode>().ToList();
		// The loop walks backwards, so RemoveAt(i) never shifts an entry that is still to be
		// visited.
		for (int i = nodes.Count - 1; i >= 0; --i)
		{
			PathfindingNode node = nodes[i];
			// A candidate needs a matching type, merging enabled on both nodes, and a distance
			// below the larger of the two radii. With radii 0.2 and 0.5 and a gap of 0.3, the
			// nodes merge because 0.3 < 0.5. The nearest such candidate survives.
			PathfindingNode mergeTo = nodes.FindAll(n => n != node && n.IsType(node.m_Type) && n.m_Merge && node.m_Merge && Vector2.Distance(n.Position, node.Position) < Mathf.Max(n.m_MergeRadius, node.m_MergeRadius)).OrderBy(n => Vector2.Distance(n.Position, node.Position)).FirstOrDefault();
			if (mergeTo)
			{
				// The survivor moves to the midpoint and takes the union of the types, surfaces
				// and connections.
				mergeTo.transform.position = (mergeTo.transform.position + node.transform.position) * 0.5f;
				mergeTo.m_Type.AddRangeOnce(node.m_Type);
				mergeTo.m_FootstepSurfaces.AddRangeOnce(node.m_FootstepSurfaces);
				mergeTo.m_Connections.AddRangeOnce(node.m_Connections);
				foreach(PathfindingNode connection in node.m_Connections)
				{
					// Neighbours are rewired to the survivor so that no list still refers to the
					// destroyed node.
					connection.m_Connections.Remove(node);
					connection.m_Connections.AddOnce(mergeTo);
				}
				// A pair that was already connected would otherwise list the survivor as its own
				// neighbour.
				mergeTo.m_Connections.Remove(mergeTo);

				// Removing the node from the list keeps later iterations from choosing it, because
				// Destroy only takes effect at the end of the frame.
				nodes.RemoveAt(i);
				Destroy(node.gameObject);
			}
		}
		// Dead-ends have exactly one connection; ceiling, blocked and ladder nodes are left in
		// place.
		nodes.FindAll(n => !n.m_Type.Contains(PathfindingNode.Type.Ceiling) &&
			!n.m_Type.Contains(PathfindingNode.Type.Blocked) &&
			!n.m_Type.Contains(PathfindingNode.Type.Ladder) &&
			n.m_Connections.Count == 1).ForEach(node =>
			{
				Vector3 direction = (Helpers.First(node.m_Connections).Position - node.Position);
				// The offset points toward the only neighbour. A node at (0,0) with its neighbour
				// at (2,0) and a width of 0.3 moves to (0.3,0).
				node.transform.position += (direction.normalized * m_BakeCharacterWidth);
			});
	}

	public bool IntersectsPath(Vector2 a_Start, Vector2 a_End, System.Collections.Generic.List<PathfindingNode.Type> a_TypeFilter, Identity a_IdentityFilter)
	{
		Vector2 intersection = Vector2.zero;
		PathfindingNode closestNode = null, otherNode = null;
		return IntersectsPath(out intersection, a_Start, a_End, out closestNode, out otherNode, a_TypeFilter, a_IdentityFilter);
	}

	/// <summary>
	/// Returns the first filtered edge crossed in hierarchy order, which is not necessarily the
	/// crossing nearest a_Start.
	/// </summary>
	bool IntersectsPath(out Vector2 o_Intersection, Vector2 a_Start, Vector2 a_End, out PathfindingNode o_ClosestNode, out PathfindingNode o_OtherNode, System.Collections.Generic.List<PathfindingNode.Type> a_TypeFilter, Identity a_IdentityFilter)
	{
		PathfindingNode[] nodes = GetComponentsInChildren<PathfindingNode>();
		foreach(PathfindingNode node in nodes)
		{
			foreach(PathfindingNode connection in node.Connections)
			{
				Vector2 intersection = Vector2.zero;
				bool filter = node.IsType(a_TypeFilter) && connection.IsType(a_TypeFilter) &&
					Helpers.Match(node.m_Identity, a_IdentityFilter) && Helpers.Match(connection.m_Identity, a_IdentityFilter);
				if (filter && Helpers.LineSegmentIntersection(ref intersection, a_Start, a_End, node.Position, connection.Position))
				{
					// The closest node is whichever end of the crossed edge is nearer the
					// intersection point.
					o_ClosestNode = Vector2.Distance(node.Position, intersection) <
						Vector2.Distance(connection.Position, intersection) ? node : connection;
					o_OtherNode = (o_ClosestNode == node) ? connection : node;
					o_Intersection = intersection;
					return true;
				}
			}
		}
		o_ClosestNode = null;
		o_OtherNode = null;
		o_Intersection = Vector2.zero;
		return false;
	}

	public Vector2 ClosestPointOnPath(Vector2 a_Point, System.Collections.Generic.List<PathfindingNode.Type> a_TypeFilter, Identity a_IdentityFilter)
	{
		PathfindingNode closestNode = null, otherNode = null;
		return ClosestPointOnPath(a_Point, out closestNode, out otherNode, a_TypeFilter, a_IdentityFilter);
	}

	/// <summary>
	/// Checks every edge that passes the type and identity filters and keeps the one whose
	/// projected point is nearest. Because the test is strict, the first edge found wins a tie. If
	/// no edge passes, the result is Vector2.zero and both nodes are null.
	/// </summary>
	public Vector2 ClosestPointOnPath(Vector2 a_Point, out PathfindingNode o_ClosestNode, out PathfindingNode o_OtherNode, System.Collections.Generic.List<PathfindingNode.Type> a_TypeFilter, Identity a_IdentityFilter)
	{
		float closestDist = float.MaxValue;
		Vector2 closestPoint = Vector2.zero;
		PathfindingNode closestNode = null;
		PathfindingNode otherNode = null;
		PathfindingNode[] nodes = GetComponentsInChildren<PathfindingNode>();
		foreach (PathfindingNode node in nodes)
		{
			foreach(PathfindingNode connection in node.Connections)
			{
				Vector2 currentPoint = Helpers.ClosestPointOnLine(a_Point, node.Position, connection.Position);
				float currentDist = Vector2.Distance(a_Point, currentPoint);
				bool filter = node.IsType(a_TypeFilter) && connection.IsType(a_TypeFilter) &&
					Helpers.Match(node.m_Identity, a_IdentityFilter) && Helpers.Match(connection.m_Identity, a_IdentityFilter);
				if (filter && (currentDist < closestDist))
				{
					closestPoint = currentPoint;
					closestDist = currentDist;
					// The closest node is chosen by its distance to a_Point itself, not to the
					// projected point.
					closestNode = Vector2.Distance(node.Position, a_Point) < Vector2.Distance(connection.Position, a_Point) ? node : connection;
					otherNode = (closestNode == node) ? connection : node;
				}
			}
		}
		o_OtherNode = otherNode;
		o_ClosestNode = closestNode;
		return closestPoint;
	}

	public Vector2 RandomPointOnPath(System.Collections.Generic.List<PathfindingNode.Type> a_TypeFilter, out PathfindingNode o_ClosestNode)
	{
		System.Collections.Generic.List<PathfindingNode> nodes = new System.Collections.Generic.List<PathfindingNode>(GetComponentsInChildren<PathfindingNode>());
		// Only the first node is filtered by type; the neighbour picked next is not.
		o_ClosestNode = nodes.PickRandomWhere(n => n.IsType(a_TypeFilter), false);
		PathfindingNode targetNode = o_ClosestNode.Connections.PickRandom(false);
		return Helpers.RandomPoint(o_ClosestNode.Position, targetNode.Position, false);
	}

	public bool FindPath(Vector2 a_Start, Vector2 a_End, System.Collections.Generic.List<PathfindingNode.Type> a_TypeFilter, out System.Collections.Generic.List<Vector2> o_Points)
	{
		o_Points = new System.Collections.Generic.List<Vector2>();
		PathfindingNode startNode = null, otherStartNode = null;
		// Both ends snap to their nearest edge with no identity filter, and the search runs
		// between the nearer endpoints of those edges.
		ClosestPointOnPath(a_Start, out startNode, out otherStartNode, a_TypeFilter, Identity.All);
		PathfindingNode endNode = null, otherEndNode = null;
		ClosestPointOnPath(a_End, out endNode, out otherEndNode, a_TypeFilter, Identity.All);
		if (startNode == null || endNode == null)
		{
			return false;
		}
		System.Collections.Generic.List<PathfindingNode> intermediatePoints = FindPath(startNode, endNode, a_TypeFilter);
		if (intermediatePoints.Count == 0)
		{
			return false;
		}
		// If the path's second node is the far end of the start edge, the walker can move straight
		// along that edge. For start edge A-B with startNode A, the path A,B,C becomes B,C.
		if (intermediatePoints.Count >= 2 && intermediatePoints[1] == otherStartNode)
		{
			intermediatePoints.RemoveAt(0);
		}
		// The same trim is applied at the end edge.
		if (intermediatePoints.Count >= 2 && intermediatePoints[intermediatePoints.Count - 2] == otherEndNode)
		{
			intermediatePoints.RemoveAt(intermediatePoints.Count - 1);
		}
		// When start and end lie on the same edge, in either direction, the result is just the two
		// projected points.
		if ((startNode == endNode && otherStartNode == otherEndNode) ||
			(startNode == otherEndNode && otherStartNode == endNode))
		{
			intermediatePoints.Clear();
		}
		// The output always begins and ends with the projections onto the snapped edges.
		o_Points.Add(Helpers.ClosestPointOnLine(a_Start, startNode.Position, otherStartNode.Position));
		for (int i = 0; i < intermediatePoints.Count; ++i)
		{
			o_Points.Add(intermediatePoints[i].Position);
		}
		o_Points.Add(Helpers.ClosestPointOnLine(a_End, endNode.Position, otherEndNode.Position));
		return true;
	}

	/// <summary>
	/// Breadth-first search that queues whole paths, so the first path to reach a_End has the
	/// fewest hops. Contains stops a path from revisiting its own nodes, but with no shared visited
	/// set one node can sit in many queued paths. The start node is not type-filtered. Returns an
	/// empty list when a_End is unreachable.
	/// </summary>
	System.Collections.Generic.List<PathfindingNode> FindPath(PathfindingNode a_Start, PathfindingNode a_End, System.Collections.Generic.List<PathfindingNode.Type> a_TypeFilter)
	{
		System.Collections.Generic.List<PathfindingNode> frontier = new System.Collections.Generic.List<PathfindingNode>() {a_Start};
		System.Collections.Generic.Queue<System.Collections.Generic.List<PathfindingNode>> paths = new System.Collections.Generic.Queue<System.Collections.Generic.List<PathfindingNode>>();
		paths.Enqueue(frontier);
		while (paths.Count > 0)
		{
			System.Collections.Generic.List<PathfindingNode> path = paths.Dequeue();
			PathfindingNode node = Helpers.Last(path);
			if (node == a_End)
			{
				return path;
			}
			foreach(PathfindingNode c in node.Connections)
			{
				bool filter = c.IsType(a_TypeFilter);
				if ((!path.Contains(c)) && filter)
				{
					System.Collections.Generic.List<PathfindingNode> newPath = new System.Collections.Generic.List<PathfindingNode>();
					newPath.AddRange(path);
					newPath.Add(c);
					paths.Enqueue(newPath);
				}
			}
		}
		return new System.Collections.Generic.List<PathfindingNode>();
	}
}
[System.Serializable]
public class MoveTo 
{
	[Tooltip ("1:right, -1:left")]
	public Facing m_Facing;
	/// <summary>
	/// The identity only selects the gizmo colour in the code here.
	/// </summary>
	public Identity m_Identity = Identity.All;
	/// <summary>
	/// An offset relative to m_UseableTransform, not a world position.
	/// </summary>
	public Vector2 m_Target = Vector2.zero;
	[HideInInspector]
	public Transform m_UseableTransform;

	public void Move(Character a_Character) 
	{ 
		if (a_Character == null)
		{
			return;
		}
		// Does nothing for a null character.
		a_Character.SetPosition(Position, m_Facing);
	}
	
	public Vector2 Position
	{ 
		get 
		{
			if (m_UseableTransform)
			{
				return (Vector2)m_UseableTransform.position + m_Target; 
			}
			// Without a transform, the offset itself is used as a world position after an error is
			// logged.
			Debug.LogError("MoveTo has no UseableTransform");
			return m_Target;
		}
	}

	public void OnDrawGizmos(Vector2 a_Position)
	{
		// Red for Identity.Albert, blue for every other identity.
		Gizmos.color = m_Identity == Identity.Albert ? Color.red : Color.blue;
		Gizmos.DrawLine(a_Position, a_Position + m_Target);
		Gizmos.DrawCube(a_Position + m_Target, Vector3.one * 0.05f);
	}
}
[System.Serializable]
public class SetToBehaviour
{
	public string m_BehaviourName;
	public GameObject m_AssignObject;
	[HideInInspector]
	public bool m_IsUsed;
	[HideInInspector]
	public Identity m_SetOnIdentity;
	public Resource.Type m_CheckResource = Resource.Type.Any;
	public bool m_Add = true;
	public bool m_Restore = true;
}
[System.Serializable]
public class RequireResource
{
	public Resource.Type m_ResourceType;
	public bool m_ConsumeOnSuccess;
	public bool m_ConsumeOnFailure;
	public SpeechProperties m_OverrideFailure;
	public SpeechProperties m_OverrideRequire;
	[Tooltip ("Singleplayer only")]
	public GameObject m_SupplyPoint;

	/// <summary>
	/// True only when a supply point is assigned and Helpers.activeSelfT reports it as true.
	/// </summary>
	public bool IsSupplied { get { return m_SupplyPoint != null && Helpers.activeSelfT(m_SupplyPoint); } }
}

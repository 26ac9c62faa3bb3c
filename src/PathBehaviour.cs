/*
 * Moves a character along the floor and ladder nodes of the level's Pathfinding, either from live
 * direction input or by following a list of waypoints. When the controller's pointer is not in
 * levels and ActiveControl is on, input steers; otherwise a Path set by MoveShortestPath is used
 * up waypoint by waypoint. Both routes go through MoveInDirection, which projects a point just
 * ahead onto the nearest path, steps toward it at a capped speed, parents the character to the
 * node, and sets facing, climbing, move animation and footstep surface. Changing controller drops
 * any pending path and end facing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PathBehaviour : CharacterBehaviour
{
	[HideInInspector] public List<Vector2> Path = null;
	[HideInInspector] public Facing EndFacing = Facing.None;

	public FootstepSurface Surface { get { return m_Surface; } }
	[SerializeField] private float m_Speed = 2f;
	private float m_SpeedYScale = 0.6f;
	private float m_MoveThreshold = 0.9f;
	private float m_SearchDistance = 0.1f;
	private float m_FacingThreshold = 0.1f;
	private float m_MatchDistanceThreshold = 0.01f;
	private FootstepSurface m_Surface = FootstepSurface.General;

	bool m_ActiveControl = true;

	public bool ActiveControl { get { return m_ActiveControl; } set { m_ActiveControl = value; } }

	void OnControllerChanged()
	{
		if (Path != null)
		{
			Path.Clear();
			Path = null;
		}
		EndFacing = Facing.None;
	}

	protected override void Awake()
	{
		base.Awake();
		m_BehaviourType = BehaviourTypeEnum.MOVEMENT;
		Character.ControllerChanged += new System.Action(OnControllerChanged);
	}

	void Update()
	{
		UpdateMovement();
	}

	public override void Leave()
	{
		base.Leave();
		m_Character.AnimIsMove = false;
	}

	void UpdateMovement()
	{
		// Direction input takes precedence over a queued path.
		if (!m_Character.Controller.PointerInLevels && m_ActiveControl)
		{
			Vector2 input = m_Character.Controller.Direction(Separation.Combined);
			MoveInDirection(input);
		}
		else if (Path != null && Path.Count > 0)
		{
			// TestGetNextPath may remove the last waypoint, so the count is checked again; once
			// the list is empty the character is stopped and EndFacing is applied every frame
			// until Path is replaced or cleared.
			Vector2 nextPath = TestGetNextPath();

			if (Path != null && Path.Count > 0)
			{
				// Normalising gives magnitude 1, which is above the 0.9 move threshold, so
				// following a path always counts as moving.
				MoveInDirection(nextPath.normalized);
			}
			else if (Path != null && Path.Count == 0)
			{
				MoveInDirection(Vector2.zero);
				if (EndFacing != Facing.None)
				{
					m_Character.Facing = EndFacing;
				}
			}
		}
		else
		{
			m_Character.AnimIsMove = false;
		}
	}

	public bool MoveShortestPath(Vector2 a_Target)
	{
		Pathfinding pathfinder = MonoSingleton<Level>.Instance.Pathfinding;
		List<Vector2> path = null;

		bool success = 
			pathfinder.FindPath(m_Character.transform.position, a_Target, PathfindingNode.FloorAndLadder, out path);

		if (success)
		{
			Path = path;
			// Called at once so that a first waypoint already within reach is dropped before the
			// first move.
			TestGetNextPath();
			return true;
		}
		else
		{
			Debug.LogError("Could not find shortest path.", gameObject);
			return false;
		}
	}

	Vector2 TestGetNextPath()
	{
		if (Path != null && Path.Count > 0)
		{
			Vector2 nextPath = Path.First() - (Vector2)transform.position;
			// A waypoint counts as reached within one frame's travel plus 0.01, e.g. 2 × 0.02 +
			// 0.01 = 0.05 units; the returned offset is the one measured before removal.
			if (Path != null && Path.Count > 0 && nextPath.magnitude <= m_Speed * GameTime.delta + m_MatchDistanceThreshold)
			{
				Path.RemoveAt(0);
			}
			return nextPath;
		}
		else
		{
			return Vector2.zero;
		}
	}

	public void MoveInDirection(Vector2 a_Input, bool a_AlignOnly = false)
	{
		Pathfinding pathfinder = MonoSingleton<Level>.Instance.Pathfinding;

		// Climbing blocks horizontal facing flips, and the same 0.1 threshold applies as in the
		// kraken fight behaviour.
		if (Mathf.Abs(a_Input.x) > m_FacingThreshold && Mathf.Sign(a_Input.x) != (int)Character.Facing && !Character.AnimIsClimb)
		{
			Character.Facing = Helpers.Opposite(Character.Facing);
		}

		// AnimIsReversed tracks whether the last clear vertical input pointed down.
		if (Mathf.Abs(a_Input.y) > m_FacingThreshold && Mathf.Sign(a_Input.y) < 0 != Character.AnimIsReversed)
		{
			Character.AnimIsReversed = !Character.AnimIsReversed;
		}

		if (!a_AlignOnly)
		{
			// Input under 0.9 clears the move flag but still moves the character below; only a
			// missing pathfinder ends the call here.
			if (a_Input.magnitude < m_MoveThreshold || pathfinder == null)
			{
				Character.AnimIsMove = false;
				if (pathfinder == null)
					return;
			}
		}

		Vector2 origin = transform.position;
		// The probe point lies 0.1 units along the input; zero input normalises to zero, so the
		// probe is the current position.
		Vector2 next = origin + a_Input.normalized * m_SearchDistance;

		PathfindingNode node = null;
		PathfindingNode otherNode = null;
		Vector2 closest = pathfinder.ClosestPointOnPath(next, out node, out otherNode, PathfindingNode.FloorAndLadder, Character.m_Identity);
		Vector2 delta = closest - origin;

		bool blocked = pathfinder.IntersectsPath(origin, closest, PathfindingNode.Blocked, Character.m_Identity);

		if (!blocked && node)
		{
			// Predict what next position will be after the speed and distance clamps
			Vector2 deltaResult = Helpers.ClampToLength(delta, m_Speed * GameTime.delta);
			deltaResult.y *= m_SpeedYScale;

			// Adjust facing to speedup
			if (a_Input.magnitude > Mathf.Epsilon && Mathf.Abs(deltaResult.x) > Mathf.Epsilon)
			{
				Character.Facing = (Facing)Mathf.Sign(deltaResult.x);
			}

			// Clamp speed and distance for smooth movement
			if (!a_AlignOnly)
			{
				transform.position = (origin + deltaResult);
				transform.SetParent(node.transform, true);
				Helpers.SetAngle(transform, 0f, true);
			}

			// The animation factor is the projected distance over 0.1, e.g. a point 0.05 away
			// gives 0.5, and anything at or below 0.1 counts as standing still.
			float moveFactor = delta.magnitude / m_SearchDistance;
			Character.AnimMoveFactor = moveFactor > 0.1f ? moveFactor : 0f;
			Character.AnimIsMove = Character.AnimMoveFactor > 0f ? true : false;

			if (otherNode == null)
			{
				m_Surface = node.m_FootstepSurfaces.FirstOrDefault();
			}
			else
			{
				// Between two nodes only a surface both share is used; with none in common
				// FirstOrDefault yields the enum's default value.
				m_Surface = node.m_FootstepSurfaces.Intersect(otherNode.m_FootstepSurfaces).FirstOrDefault();
			}
		}
		else
		{
			// Stop character if it still has a path but is blocked
			Path = null;
			Character.AnimIsMove = false;
			if (Character.AnimIsClimb && node) Character.Facing = node.m_ClimbFacing;

			return;
		}

		// If we're on a ladder, we are also climbing. Allows movement while on a ladder, painlessly
		if (node && otherNode && node.IsType(PathfindingNode.Type.Ladder) && otherNode.IsType(PathfindingNode.Type.Ladder))
		{
			// We are on a ladder
			Character.AnimIsClimb = true;

			// On a ladder, climb facing is applied when aligning or when movement is more vertical
			// than horizontal.
			if (a_AlignOnly || (Mathf.Abs(delta.y) > Mathf.Abs(delta.x)))
				Character.Facing = node.m_ClimbFacing;
		}
		else
		{
			Character.AnimIsClimb = false;
		}

		if (a_AlignOnly)
		{
			Character.AnimIsMove = false;
		}
	}
}

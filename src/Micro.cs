using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root of a micro-game (mini-puzzle) scene. It ends once, with Success, Failure or Cancel, either
/// through OnAction or through the Success/Failure/Cancel events sent to its own object, and
/// reports the end state through OnFinished.
/// </summary>
public class Micro : SuccessAction
{
	/// <summary>
	/// Raised once, when the micro ends.
	/// </summary>
	public event Action<UsedState> OnFinished;

	/// <summary>
	/// True when the micro has objects for the pointer; false means the primary button simply
	/// closes it with Success (see MicroBehaviour) and the pointer stays hidden.
	/// </summary>
	public bool m_Interaction = true;

	[SerializeField]
	private bool m_AllowCancel = true;

	[Tooltip("Where each pointer starts when it has no level position to carry over. Micro centre if null.")]
	public Transform m_PointerStartAlbert;
	public Transform m_PointerStartBaxter;
	/// <summary>
	/// Horizontal spacing of the two pointers around the micro centre when no start is set.
	/// </summary>
	private const float m_PointerStartSpacing = 0.5f;

	private List<Character> m_Users = new List<Character>();
	private List<MicroBehaviour> m_AddedBehaviours = new List<MicroBehaviour>();
	private UsedState m_EndState = UsedState.Undefined;

	/// <summary>
	/// While false, RequestCancel does nothing; a direct OnAction(Cancel) still ends the micro.
	/// </summary>
	public bool AllowCancel { get { return m_AllowCancel; } set { m_AllowCancel = value; } }

	/// <summary>
	/// Opens the micro for its users; a_Position, where it was opened in the level, is unused. Each
	/// user's MicroBehaviour is pointed at this micro (and added when the user has none running),
	/// then the user's pointer moves to the micro layer.
	/// </summary>
	public void Show(List<Character> a_Users, Vector2 a_Position)
	{
		m_Users = a_Users != null ? new List<Character>(a_Users) : new List<Character>();
		foreach (Character user in m_Users)
		{
			if (user == null)
			{
				continue;
			}

			MicroBehaviour behaviour = user.GetComponent<MicroBehaviour>();
			if (behaviour != null && behaviour.enabled)
			{
				behaviour.Micro = this;
			}
			else
			{
				// AssignObject picks this micro up from the object.
				behaviour = user.AddBehaviour<MicroBehaviour>(gameObject);
				if (behaviour != null)
				{
					behaviour.Micro = this;
					m_AddedBehaviours.Add(behaviour);
				}
			}

			if (user.m_Pointer)
			{
				user.m_Pointer.UpdateLayer(PointerLayer.Unknown);
			}
		}
	}

	/// <summary>
	/// Ends the micro with a_State. Only the first end counts; Undefined is ignored.
	/// </summary>
	public override void OnAction(UsedState a_State)
	{
		if (m_EndState != UsedState.Undefined || a_State == UsedState.Undefined)
		{
			return;
		}
		m_EndState = a_State;

		// Behaviours this micro added itself are removed before the callbacks run; the others
		// belong to whoever added them (a Useable, the debug menu).
		foreach (MicroBehaviour behaviour in m_AddedBehaviours)
		{
			if (behaviour != null && behaviour.Character != null)
			{
				behaviour.Character.RemoveBehaviour(behaviour);
			}
		}
		m_AddedBehaviours.Clear();

		if (OnFinished != null)
		{
			OnFinished(a_State);
		}

		// Pointers go back to the layer that matches the users' behaviours after the callbacks.
		foreach (Character user in m_Users)
		{
			if (user != null && user.m_Pointer)
			{
				user.m_Pointer.UpdateLayer(PointerLayer.Unknown);
			}
		}
	}

	/// <summary>
	/// Ends the micro with Cancel when cancelling is allowed.
	/// </summary>
	public void RequestCancel()
	{
		if (AllowCancel)
		{
			OnAction(UsedState.Cancel);
		}
	}

	/// <summary>
	/// Micro-space start of the pointer of a_Identity: its start transform, else beside the micro
	/// centre (Albert left, Baxter right, anyone else centred).
	/// </summary>
	public Vector2 PointerStart(Identity a_Identity)
	{
		if (a_Identity == Identity.Albert && m_PointerStartAlbert)
		{
			return m_PointerStartAlbert.position;
		}
		if (a_Identity == Identity.Baxter && m_PointerStartBaxter)
		{
			return m_PointerStartBaxter.position;
		}

		Vector2 centre = transform.position;
		if (a_Identity == Identity.Albert)
		{
			return centre + Vector2.left * m_PointerStartSpacing;
		}
		if (a_Identity == Identity.Baxter)
		{
			return centre + Vector2.right * m_PointerStartSpacing;
		}
		return centre;
	}
}

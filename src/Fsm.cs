using UnityEngine;

/// <summary>
/// A state machine whose states are methods. Entering a state calls it with START then ENTER,
/// each Update calls it with UPDATE, and leaving calls it with EXIT. A state returns the next state,
/// or null to stay.
/// </summary>
public class Fsm
{
	public enum Step
	{
		START,
		ENTER,
		UPDATE,
		EXIT
	}

	/// <summary>
	/// A state: handles one step and returns the state to switch to, or null to stay.
	/// </summary>
	public delegate StateDelegate StateDelegate(Step a_Step);

	/// <summary>
	/// Logs every switch.
	/// </summary>
	public bool m_Debug = false;

	/// <summary>
	/// Switches allowed in a row within one call, so two states that keep returning each other on
	/// entry cannot hang the game.
	/// </summary>
	private const int m_MaxChain = 32;

	private StateDelegate m_State;
	private StateDelegate m_Pending;
	private bool m_HasPending;
	private int m_Depth;

	/// <summary>
	/// Enters the first state at once (leaving the current one with EXIT if already running).
	/// </summary>
	public void Start(StateDelegate a_State)
	{
		RequestState(a_State);
	}

	/// <summary>
	/// Switches at once: EXIT on the current state, then START and ENTER on the new one; asking for
	/// the current state enters it again. Asked from inside a state's own step, the switch happens
	/// as soon as that step returns, unless the step returns a state itself.
	/// </summary>
	public void RequestState(StateDelegate a_State)
	{
		m_Pending = a_State;
		m_HasPending = true;
		if (m_Depth == 0)
		{
			Resolve(null);
		}
	}

	/// <summary>
	/// True when the given state is the current one.
	/// </summary>
	public bool IsInState(StateDelegate a_State)
	{
		return m_State != null && m_State == a_State;
	}

	/// <summary>
	/// Runs the current state's UPDATE step and switches to the state it returns, if any.
	/// </summary>
	public void Update()
	{
		if (m_State == null || m_Depth > 0)
		{
			return;
		}

		StateDelegate next = Call(m_State, Step.UPDATE);
		Resolve(next);
	}

	/// <summary>
	/// Applies a returned state, or else a request made during the last call, until no switch is
	/// left; entering a state that itself returns a state on START or ENTER chains on.
	/// </summary>
	private void Resolve(StateDelegate a_Returned)
	{
		for (int i = 0; i < m_MaxChain; i++)
		{
			StateDelegate next;
			if (a_Returned != null)
			{
				next = a_Returned;
			}
			else if (m_HasPending)
			{
				next = m_Pending;
			}
			else
			{
				return;
			}

			m_Pending = null;
			m_HasPending = false;
			a_Returned = Switch(next);
		}

		Debug.LogWarning("Fsm switched " + m_MaxChain + " times in one call; stopped in " + NameOf(m_State) + ".");
	}

	/// <summary>
	/// Leaves the current state and enters the next; returns what the new state's START or ENTER
	/// step asked for.
	/// </summary>
	private StateDelegate Switch(StateDelegate a_Next)
	{
		if (m_Debug)
		{
			Debug.Log("Fsm " + NameOf(m_State) + " -> " + NameOf(a_Next));
		}

		if (m_State != null)
		{
			Call(m_State, Step.EXIT);
		}

		m_State = a_Next;
		if (a_Next == null)
		{
			return null;
		}

		StateDelegate fromStart = Call(a_Next, Step.START);
		StateDelegate fromEnter = Call(a_Next, Step.ENTER);
		return fromEnter != null ? fromEnter : fromStart;
	}

	private StateDelegate Call(StateDelegate a_State, Step a_Step)
	{
		m_Depth++;
		try
		{
			return a_State(a_Step);
		}
		finally
		{
			m_Depth--;
		}
	}

	private static string NameOf(StateDelegate a_State)
	{
		return a_State == null ? "null" : a_State.Method.Name;
	}
}

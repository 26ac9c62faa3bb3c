using UnityEngine;

/// <summary>
/// Uses a held tool (ActionResource) with the primary button. With m_DetectHold a press held past
/// m_HoldThreshold starts a held action that ends on release, and a shorter press starts a tap;
/// without it every press is a tap. A tap ends once it has lasted m_ActionTime and the button is
/// up. After each action the tool rests for m_WaitTime. Times are game time.
/// </summary>
public class ActionResourceBehaviour : CharacterBehaviour
{
	private enum State
	{
		Idle,
		Pressing,
		Acting,
		Waiting
	}

	private ActionResource m_ActionResource = null;
	private State m_State = State.Idle;
	private bool m_IsHold = false;
	private float m_Timer = 0f;

	/// <summary>
	/// The tool this behaviour drives.
	/// </summary>
	public ActionResource ActionResource { get { return m_ActionResource; } }

	protected override void Awake()
	{
		base.Awake();
		m_BehaviourType = BehaviourTypeEnum.ITEM;
	}

	/// <summary>
	/// Binds the ActionResource on a_AssignObject. Without an object (restored behaviours get
	/// null) the tool in the character's hands is used.
	/// </summary>
	public override void AssignObject(GameObject a_AssignObject)
	{
		base.AssignObject(a_AssignObject);

		ActionResource resource = null;
		if (a_AssignObject)
		{
			resource = a_AssignObject.GetComponent<ActionResource>();
		}
		if (resource == null && Character)
		{
			Resource held = Character.GetResource();
			if (held)
			{
				resource = held.GetComponent<ActionResource>();
			}
		}

		if (resource == null)
		{
			Debug.LogWarning("ActionResourceBehaviour could not find an ActionResource.");
		}
		else
		{
			resource.Character = Character;
		}
		m_ActionResource = resource;
	}

	public override void Enter()
	{
		base.Enter();
		m_State = State.Idle;
		m_Timer = 0f;
	}

	public override void Leave()
	{
		base.Leave();

		// An action still running is ended so the tool is not left mid-use.
		if (m_State == State.Acting)
		{
			ActionEnd(m_IsHold);
		}
		m_State = State.Idle;
	}

	protected virtual void Update()
	{
		if (m_ActionResource == null || Character == null)
		{
			return;
		}

		IController controller = Character.Controller;
		Separation control = m_ActionResource.m_Control;
		float delta = GameTime.delta;

		switch (m_State)
		{
			case State.Idle:
				if (controller.PrimaryDown(control))
				{
					if (m_ActionResource.m_DetectHold)
					{
						m_State = State.Pressing;
						m_Timer = 0f;
					}
					else
					{
						Begin(false);
					}
				}
				break;

			case State.Pressing:
				m_Timer += delta;
				if (!controller.Primary(control))
				{
					Begin(false);
				}
				else if (m_Timer >= m_ActionResource.m_HoldThreshold)
				{
					Begin(true);
				}
				break;

			case State.Acting:
				m_Timer += delta;
				ActionUpdate(m_IsHold);
				bool held = controller.Primary(control);
				if (m_IsHold ? !held : (!held && m_Timer >= m_ActionResource.m_ActionTime))
				{
					ActionEnd(m_IsHold);
					m_State = State.Waiting;
					m_Timer = 0f;
				}
				break;

			case State.Waiting:
				m_Timer += delta;
				if (m_Timer >= m_ActionResource.m_WaitTime)
				{
					m_State = State.Idle;
				}
				break;
		}
	}

	private void Begin(bool a_IsHold)
	{
		m_IsHold = a_IsHold;
		m_State = State.Acting;
		m_Timer = 0f;
		ActionStart(a_IsHold);
	}

	public virtual void ActionStart(bool a_IsHold)
	{
		if (m_ActionResource)
		{
			m_ActionResource.ActionStart(a_IsHold);
		}
	}

	protected virtual void ActionUpdate(bool a_IsHold)
	{
		if (m_ActionResource)
		{
			m_ActionResource.ActionUpdate(a_IsHold);
		}
	}

	public virtual void ActionEnd(bool a_IsHold)
	{
		if (m_ActionResource)
		{
			m_ActionResource.ActionEnd(a_IsHold);
		}
	}
}

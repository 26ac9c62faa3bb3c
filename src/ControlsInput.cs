/*
 * Turns press, hold and switch events, or this object's rotation or movement, into a value clamped
 * to 0..1. Each frame's change is exposed as Increment for other components to consume. Reaching 1
 * sends m_StopEvent.
 */
using UnityEngine;

public class ControlsInput : BaseAction {

	// ------------ Cause Member variables ------------ //
	public string m_OnPressEvent = string.Empty;
	public string m_OnReleaseEvent = string.Empty;
	public ControlsInputType m_Type;
	public float m_ConstantFill;
	public float m_InputFill;
	public string m_StopEvent = "Stop";

	public bool m_Absolute = true;
	
	// ------------ Effect Member variables ------------ //
	private float m_LastAngle;
	private Vector2 m_LastPosition = Vector2.zero;
	private bool m_IsHeld = false;
	
	private float m_Value;
	private float m_LastValue;
	private float m_Increment;

	[HideInInspector]
	public InputSpawn m_SpawnRecord;

	public float Value {
		get {
			return m_Value;
		}
		set {
			// Clamping means every addition saturates; for example 0.9 + 0.3 stores 1.
			m_Value = Mathf.Clamp01(value);
		}
	}
	
	public float Increment {
		get {
			return m_Increment;
		}
	}

	void Start () {
		m_LastPosition = transform.position;
		m_LastAngle = transform.GetAngle ();
	}

	/// <summary>
	/// Only local events count: PRESS adds m_InputFill once per press, HOLD sets and clears the
	/// held flag, and SWITCH toggles it on each press.
	/// </summary>
	public override void ReceiveEvent (string a_EventName, bool a_LocalEvent)
	{
		if (!a_LocalEvent) {
			return;
		}

		if (a_EventName == m_OnPressEvent && m_Type == ControlsInputType.HOLD) {
			m_IsHeld = true;
		} else if (a_EventName == m_OnReleaseEvent && m_Type == ControlsInputType.HOLD) {
			m_IsHeld = false;
		} else if (a_EventName == m_OnPressEvent && m_Type == ControlsInputType.PRESS) {
			Value += m_InputFill;
		} else if (a_EventName == m_OnPressEvent && m_Type == ControlsInputType.SWITCH) {
			m_IsHeld = !m_IsHeld;
		}
	}

	void Update () {
		// Constant fill applies to every input type before the type-specific input; a negative
		// fill drains the value.
		Value += m_ConstantFill * GameTime.delta;
		
		if (m_Type == ControlsInputType.ISTURNING) {
			// DeltaAngle(current, last) gives the shortest signed turn, so a wrap from 359 to 1
			// degrees counts as 2, not 358; the sign is last minus current.
			float angleDelta = Mathf.DeltaAngle(transform.GetAngle (), m_LastAngle);
			m_LastAngle = transform.GetAngle ();
			Value += (m_Absolute ? Mathf.Abs (angleDelta) : angleDelta) * m_InputFill;
		} else if (m_Type == ControlsInputType.COPYANGLE) {
			// An angle of 90 degrees gives 0.25.
			Value = transform.GetAngle() / 360f;
		} else if ((m_Type == ControlsInputType.HOLD || m_Type == ControlsInputType.SWITCH) && m_IsHeld) {
			Value += m_InputFill * GameTime.delta;
		} else if (m_Type == ControlsInputType.ISMOVING && GameTime.delta > 0f) {
			Vector3 pos = transform.position;
			float posDelta = Vector2.Distance(pos, m_LastPosition);
			m_LastPosition = pos;
			Value += (m_Absolute ? Mathf.Abs (posDelta) : posDelta) * m_InputFill;
		} else if (m_Type == ControlsInputType.COPYDISTANCE) {
			// Measures from the position recorded in Start, because only ISMOVING refreshes
			// m_LastPosition.
			Value = Vector2.Distance(transform.position, m_LastPosition) * m_InputFill;
		}
		
		// Includes changes made by ReceiveEvent since the last Update, after clamping.
		m_Increment = Value - m_LastValue;
		m_LastValue = Value;

		// Fires only on the frame the value arrives at 1, since staying at 1 gives a zero
		// Increment.
		if (Value == 1f && Increment != 0f) {
			Events.Send(this.gameObject, m_StopEvent, this.gameObject);
		}
	}
}

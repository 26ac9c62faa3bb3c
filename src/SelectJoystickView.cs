/*
 * Captures one joystick axis for a pending request. After RequestJoystick stores a callback, each
 * update tests every axis code alone and passes the first with a non-zero state to it with a
 * select sound, or passes an empty string when a key from the key list goes down. Each callback
 * fires at most once, and activating or deactivating the view drops any pending one.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SelectJoystickView : ViewLayer
{
	#region Fields
	[SerializeField] private SoundProperties m_SelectSound = null;
	List<string> m_JoystickCodes = new List<string>();
	List<string> m_KeyCodes = new List<string>();
	Action<string> m_OnJoystick = null;
	#endregion Fields

	#region Methods
	protected override void OnViewActive()
	{
		base.OnViewActive();
		m_JoystickCodes = Controls.Instance.ControlAxisCodes;
		Helpers.AddJoysticks(ref m_JoystickCodes);
		m_KeyCodes = Language.Instance.KeyCodes;
		Helpers.ExpandJoysticks(ref m_KeyCodes);
		gameObject.SetActiveT(true);
		m_OnJoystick = null;
	}

	protected override void OnViewInactive()
	{
		base.OnViewInactive();
		gameObject.SetActiveT(false);
		m_OnJoystick = null;
	}

	public void RequestJoystick(Action<string> OnJoystick)
	{
		m_OnJoystick = OnJoystick;
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
		if (IsViewActive && m_OnJoystick != null)
		{
			foreach (string joystickCode in m_JoystickCodes)
			{
				// Axes are tested before keys, so an axis moved in the same frame as a key press
				// wins.
				Vector2 axisState = Controls.Instance.TestJoystickState(new List<string>() { joystickCode });
				if (axisState != Vector2.zero)
				{
					if (m_SelectSound)
						m_SelectSound.Play(SoundOrigin.Menu, 0.0f);
					m_OnJoystick.Invoke(joystickCode);
					m_OnJoystick = null;
					return;
				}
			}
		}
		if (m_OnJoystick != null && Controls.Instance.TestKeyState(m_KeyCodes, ButtonStateTest.TestDown))
		{
			m_OnJoystick.Invoke(string.Empty);
			m_OnJoystick = null;
			return;
		}
	}
	#endregion Methods
}

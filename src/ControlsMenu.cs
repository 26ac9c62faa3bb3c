/*
 * Hands input capture to a key or joystick selection view. The menu hides itself and shows that
 * view, and when the view calls back it swaps back and passes on the chosen string.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class ControlsMenu : Menu
{
	// inspector
	[SerializeField] private SelectKeyView m_SelectKeyView;
	[SerializeField] private SelectJoystickView m_SelectJoystickView;
	[SerializeField] private UnityEvent m_BackEvent;

	public void RequestKey (Action<string> OnKey)
	{
		IsViewActive = false;
		m_SelectKeyView.IsViewActive = true;
		m_SelectKeyView.RequestKey (delegate (string a_Key)
		{
			m_SelectKeyView.IsViewActive = false;
			IsViewActive = true;

			// The menu is active again before the caller's handler runs.
			OnKey (a_Key);
		});
	}

	public void RequestJoystick (Action<string> OnJoystick)
	{
		IsViewActive = false;
		m_SelectJoystickView.IsViewActive = true;
		m_SelectJoystickView.RequestJoystick (delegate (string a_Code)
		{
			m_SelectJoystickView.IsViewActive = false;
			IsViewActive = true;

			OnJoystick (a_Code);
		});
	}

	public void OnBack ()
	{
		m_BackEvent.Invoke ();
	}
}

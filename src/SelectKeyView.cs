/*
 * Captures one key for a pending request. After RequestKey stores a callback, each update while
 * the view is active tests every key code on its own and passes the first that went down this
 * frame, playing the select sound. The callback fires once; activating or deactivating the view
 * drops it, and there is no other cancel path.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SelectKeyView : ViewLayer
{
	#region Fields
	[SerializeField] private SoundProperties m_SelectSound = null;
	List<string> m_AllKeyCodes = new List<string>();
	Action<string> m_OnKey = null;
	#endregion Fields

	#region Methods
	protected override void OnViewActive()
	{
		base.OnViewActive();
		m_AllKeyCodes = Language.Instance.KeyCodes;
		Helpers.ExpandJoysticks(ref m_AllKeyCodes);
		gameObject.SetActiveT(true);
		m_OnKey = null;
	}

	protected override void OnViewInactive()
	{
		base.OnViewInactive();
		gameObject.SetActiveT(false);
		m_OnKey = null;
	}

	public void RequestKey(Action<string> OnKey)
	{
		m_OnKey = OnKey;
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
		if (IsViewActive && m_OnKey != null)
		{
			foreach (string keyCode in m_AllKeyCodes)
			{
				bool buttonState = Controls.Instance.TestKeyState(new List<string>() { keyCode }, ButtonStateTest.TestDown);
				if (buttonState)
				{
					if (m_SelectSound)
						m_SelectSound.Play(SoundOrigin.Menu, 0.0f);
					m_OnKey.Invoke(keyCode);
					m_OnKey = null;
					return;
				}
			}
		}
	}
	#endregion Methods
}

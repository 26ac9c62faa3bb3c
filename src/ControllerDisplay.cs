/*
 * Drives a hold meter and icon display for the controller active for Identity; the icons change
 * only when OnControllerChanged runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class ControllerDisplay {

	public IController Controller {
		get {
			return Controls.Instance.GetActive(Identity);
		}
	}
	
	[SerializeField] 
	private List<SpriteRenderer> m_Icons = new List<SpriteRenderer>();
	public Identity Identity;
	[HideInInspector]
	public float Percent = 0f;
	private bool m_ShowBump = false;
	private float m_HoldTime = 2f;
	private float m_BumpHeight = 0.3f;
	private float m_BumpTime = 0.5f;
	
	public void OnUpdate() {
		// Percent has no cap while held: with m_HoldTime 2, two seconds add 1. The bump starts on
		// the frame after release, climbs at 2 per second and resets Percent to 0 once it passes
		// 0.3.
		if(Controller.Primary(Separation.Individual)) {
			Percent = Percent + (GameTime.delta / m_HoldTime);
		} else if(m_ShowBump) {
			if(Percent > m_BumpHeight) {
				m_ShowBump = false;
				Percent = 0;
			} else {
				Percent = Percent + (GameTime.delta / m_BumpTime);
			}
		}

		if(Controller.PrimaryUp(Separation.Individual)) {
			m_ShowBump = true;
		}
	}

	public void OnControllerChanged() {
		m_Icons.ForEach(icon => {
			if(Controller.name == Controls.NullControllerName) {
				icon.gameObject.SetActiveT(false);
			} else {
				icon.gameObject.SetActiveT(true);
				icon.sprite = Controller.Icon;
			}
		});
	}
	
}

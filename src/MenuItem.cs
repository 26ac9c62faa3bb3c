/*
 * One carousel page. Menu calls Setup with its index, then TweenTo to move it and SetSelected to
 * mark it. Update advances that tween and runs the subclass hook OnUpdate only while the menu view
 * is active, this page is selected and enabled, and no tween is running. OnClick acts only on the
 * selected page.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MenuItem : MonoBehaviour {
	
	#region Variables

	[SerializeField]
	private string m_ClickEvent = string.Empty;
	[SerializeField]
	private GameObject m_ClickTarget;

	[SerializeField]
	protected bool m_ItemEnabled = true;
	[SerializeField]
	private SoundProperties m_ClickSound;
	[SerializeField]
	private bool m_HideMenuOnClick;
	[SerializeField]
	protected bool m_HideInDemoMode;

	[SerializeField]
	protected List<GameObject> m_ShowOnSelected = new List<GameObject>();
	[SerializeField]
	protected List<GameObject> m_HideOnSelected = new List<GameObject>();
	[SerializeField]
	protected List<GameObject> m_LeftMasks = new List<GameObject>();
	[SerializeField]
	protected List<GameObject> m_RightMasks = new List<GameObject>();
	
	protected Menu m_Menu;
	protected int m_Index = -1;
	protected bool m_IsSelected;
	[HideInInspector]
	public bool IsAnimating;

	private float m_EndTime;
	private float m_CurrentTime;
	
	private bool m_IsVisible = true;
	/// <summary>
	/// Setting also activates or deactivates the GameObject; Menu.Initialize skips pages whose
	/// value is false.
	/// </summary>
	public bool IsVisible {
		get { 
			return m_IsVisible;
		} set {
			m_IsVisible = value;
			gameObject.SetActive(value);
		}
	}

	public bool HideInDemoMode {
		get {
			return m_HideInDemoMode;
		}
	}
	
	private Vector2 m_StartPosition = Vector2.zero;
	private Quaternion m_StartAngle = Quaternion.identity;
	private Vector2 m_TargetPosition = Vector2.zero;
	private Quaternion m_TargetAngle = Quaternion.identity;

	#endregion
	
	#region Functions

	public virtual void Setup(Menu a_Menu, int a_Index) {
		m_Menu = a_Menu;
		m_Index = a_Index;
	}

	public virtual void SetSelected(bool a_Selected, int a_SelectedIndex) {
		m_ShowOnSelected.ForEach(s => s.SetActiveT(a_Selected));
		m_HideOnSelected.ForEach(s => s.SetActiveT(!a_Selected));
		// Left masks show when the selected page lies before this one, right masks when it lies
		// after; both hide when nothing is selected. With selection 2, page 4 shows its left
		// masks.
		m_LeftMasks.ForEach(m => m.SetActiveT(a_SelectedIndex < m_Index && a_SelectedIndex != -1));
		m_RightMasks.ForEach(m => m.SetActiveT(a_SelectedIndex > m_Index && a_SelectedIndex != -1));
		m_IsSelected = a_Selected;
	}
	
	public bool IsSelected() {
		return m_IsSelected;
	}

	private void Update() {
		if(m_Menu != null && m_Menu.IsViewActive && m_IsSelected && m_ItemEnabled && !IsAnimating) {
			OnUpdate();
		}

		if(IsAnimating) {
			// Position is set from a Vector2, so z becomes 0 while tweening.
			m_CurrentTime = Mathf.Clamp(m_CurrentTime + Time.deltaTime, 0f, m_EndTime);
			// A zero duration arrives at once, rather than dividing 0 by 0.
			float p = m_EndTime > 0f ? m_CurrentTime / m_EndTime : 1f;
			float progress = LeanTween.tween(0f, 1f, p, m_Menu.ScrollEase);
			transform.position = Vector2.Lerp(m_StartPosition, m_TargetPosition, progress);
			transform.rotation = Quaternion.Slerp(m_StartAngle, m_TargetAngle, progress);
			if(p >= 1) {
				IsAnimating = false;
			}
		}
	}
	
	protected virtual void OnUpdate() {}

	public virtual void OnClick() {
		if(m_IsSelected) {
			if(m_HideMenuOnClick) { m_Menu.Selected = -1; }
			if(m_ClickSound) {	m_ClickSound.Play(SoundOrigin.Menu, 0f); }

			// The event goes to m_ClickTarget when assigned, otherwise to this page's own
			// GameObject.
			Events.Send(gameObject, m_ClickEvent, m_ClickTarget ? m_ClickTarget : gameObject);
		}
	}

	/// <summary>
	/// The start is the current pose, so retargeting mid-tween continues from where the page is;
	/// the duration comes from Dice.Random on the menu's ScrollTime.
	/// </summary>
	public void TweenTo(Transform a_Transform) {
		IsAnimating = true;
		m_CurrentTime = 0;
		m_EndTime = Dice.Random(m_Menu.ScrollTime);
		m_StartPosition = transform.position;
		m_StartAngle = transform.rotation;
		m_TargetPosition = a_Transform.position;
		m_TargetAngle = a_Transform.rotation;
	}
	#endregion
}

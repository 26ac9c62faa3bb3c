/*
 * A menu item confirmed by filling controller hold displays, mirrored on an optional popup. In
 * coop mode every display must reach 1; otherwise only the first display counts, and a primary
 * press on the other identity's controller swaps controls. Filling calls SendReady, which resets
 * progress, hides the popup and invokes the selected event, while description and button texts
 * appear after timings taken from the item data.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using System.Linq;

public class PopupMenuItem : DataMenuItem
{
	#region Fields
	[SerializeField] protected List<ControllerDisplay> m_Display = new List<ControllerDisplay>();
	[SerializeField] protected UnityEvent m_SelectedEvent = null;
	[SerializeField] private bool m_Coop = true;
	[SerializeField] private PopupPoint m_Popup = null;
	#endregion Fields

	#region Properties
	public PopupPoint Popup { get { return m_Popup; } }
	#endregion Properties

	#region Methods
	protected override void Awake()
	{
		base.Awake();
		if (m_Popup)
		{
			// The popup is created with a null argument, typed for two players in coop, and all
			// its type and player icons start hidden.
			m_Popup.Create(null);
			m_Popup.Popup.Type = m_Coop ? PopupType.TWOPLAYER : PopupType.DEFAULT;
			m_Popup.Popup.m_TypeIcons.ForEach(i => i.m_TypeIcon.SetActive(false));
			m_Popup.Popup.m_PlayerIcons.ForEach(i => i.m_TypeIcon.SetActive(false));
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// Subscribed only if Controls exists at enable time; OnDisable removes the same handler.
		if (Controls.Instantiated)
			Controls.Instance.ControllerChanged += OnControllerChanged;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		if (Controls.Instantiated)
			Controls.Instance.ControllerChanged -= OnControllerChanged;
	}

	public override void SetSelected(bool a_Selected, int a_SelectedIndex)
	{
		base.SetSelected(a_Selected, a_SelectedIndex);
		m_Display.ForEach(d => d.Percent = 0.0f);
		if (m_Popup)
		{
			m_Popup.UpdateState(a_Selected ? PopupState.SHOW : PopupState.HIDE);
			m_Popup.Popup.SetPercent(Identity.All, 0.0f, true);
		}
	}

	protected override void OnUpdate()
	{
		m_Display.ForEach(d => d.OnUpdate());
		bool showDescription = false;
		// The hold button text appears once the item has been selected longer than m_ShowHoldTime.
		bool showButton = m_Data != null && m_TimeSinceSelected > m_Data.m_ShowHoldTime;
		if (m_Coop)
		{
			if (m_Popup)
				m_Display.ForEach(d => m_Popup.Popup.SetPercent(d.Identity, d.Percent, false));
			if (m_Display.TrueForAll(d => d.Percent >= 1.0f))
			{
				SendReady();
				return;
			}
			// The description only shows while fewer than two displays have a real controller.
			if (m_Display.Count(d => d.Controller.name != Controls.NullControllerName) < 2)
				showDescription = m_Data != null && m_TimeSinceSelected > m_Data.m_ShowDescriptionTime;
		}
		else
		{
			Identity other = m_Display.FirstOrDefault().Identity.Other();
			IController otherController = Controls.Instance.GetActive(other);
			if (otherController && otherController.PrimaryDown(Separation.Individual))
				Controls.Instance.Swap();
			float percent = m_Display.First().Percent;
			if (m_Popup)
				m_Popup.Popup.SetPercent(Identity.All, percent, false);
			// Below full, the description stands in until the button is due.
			if (percent >= 1.0f)
			{
				SendReady();
				return;
			}
			else if (!showButton)
				showDescription = true;
		}
		// Selection time only advances while non-negative; a ready frame returns before reaching
		// it.
		if (m_TimeSinceSelected >= 0.0f)
		{
			m_TimeSinceSelected += GameTime.delta;
			if (m_Data)
			{
				m_Data.m_ItemDescription.gameObject.SetActiveT(showDescription);
				m_Data.m_ItemButton.gameObject.SetActiveT(showButton && !showDescription);
			}
		}
	}

	private void SendReady()
	{
		m_Display.ForEach(d => d.Percent = 0.0f);
		if (m_Popup)
		{
			m_Popup.UpdateState(PopupState.HIDE);
			m_Popup.Popup.SetPercent(Identity.Albert, 0.0f, true);
		}
		if (m_SelectedEvent != null)
			m_SelectedEvent.Invoke();
	}

	private void OnControllerChanged()
	{
		m_Display.ForEach(d => d.OnControllerChanged());
	}
	#endregion Methods
}

/*
 * Drives the single-player instruction page. Selecting it switches the game to single-player,
 * hides pointers and tracks controller changes. A back press on either controller returns to the
 * single-player page in multiplayer mode, while filling the hold runs this class's SendReady,
 * which moves to the coop page, rewrites both menu items' texts and fires the start event.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

public class SingleplayerInstructions : PopupMenuItem
{
	#region Fields
	[SerializeField] private string m_SingleplayerMenuItemName = "Singleplayer";
	[SerializeField] private string m_CoopMenuItemName = "Coop";
	[SerializeField] private SpriteRenderer m_Instruction = null;
	[SerializeField] private UnityEvent m_StartEvent = null;
	[SerializeField] private MainMenu m_MainMenu = null;
	[SerializeField] private PopupMenuItem m_SingleplayerMenuItem = null;
	[SerializeField] private PopupMenuItem m_CoopMenuItem = null;
	[SerializeField] private SpriteRenderer m_HandAlbert = null;
	[SerializeField] private SpriteRenderer m_HandBaxter = null;
	[SerializeField] private Sprite m_HandOpen = null;
	[SerializeField] private Sprite m_HandClosed = null;
	private IController m_AlbertController = null;
	private IController m_BaxterController = null;
	#endregion Fields

	#region Methods
	protected override void Awake()
	{
		base.Awake();
		// The base SendReady invokes m_SelectedEvent when the hold completes, so completion is
		// routed to this class's own SendReady.
		m_SelectedEvent.AddListener(SendReady);
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
		m_Display.ForEach(d => 
		{
			SpriteRenderer hand = d.Identity == Identity.Albert ? m_HandAlbert : m_HandBaxter;
			hand.sprite = d.Percent > 0 ? m_HandClosed : m_HandOpen;
		});
		// Both controller fields stay null until ControllerChanged fires, and until then the null
		// checks skip the back test.
		if (m_AlbertController && m_AlbertController.BackDown(Separation.Individual) || 
			m_BaxterController && m_BaxterController.BackDown(Separation.Individual))
		{
			StartCoroutine(Cancel());
		}
	}

	private void OnControllerChanged()
	{
		m_AlbertController = Controls.Instance.GetActive(Identity.Albert);
		m_BaxterController = Controls.Instance.GetActive(Identity.Baxter);
		// The instruction sprite comes from the Identity.Albert controller, and progress is
		// cleared so a hold does not carry over to the new controller.
		m_Instruction.sprite = m_AlbertController.Instruction;
		m_Display.ForEach(d => d.Percent = 0.0f);
		Popup.Popup.SetPercent(Identity.All, 0.0f, true);
	}

	public override void SetSelected(bool a_Selected, int a_SelectedIndex)
	{
		base.SetSelected(a_Selected, a_SelectedIndex);
		if (a_Selected)
		{
			Analytics.Instance.SendDesignMessage(Analytics.AssembleEventID(EventCategory.CONTROLS, ControlsCategory.INSTRUCTIONS), "show");
			// Removing before adding keeps a single subscription when the item is selected again.
			Controls.Instance.ControllerChanged -= OnControllerChanged;
			Controls.Instance.ControllerChanged += OnControllerChanged;
			GameState.Instance.CoopType = CoopType.Singleplayer;
			Controls.Instance.SetPointersVisible(Identity.All, false);
		}
		else
			Controls.Instance.ControllerChanged -= OnControllerChanged;
	}

	private IEnumerator Cancel()
	{
		yield return null; // Avoid button bleed-through.
		Controls.Instance.SetPointersVisible(Identity.All, true);
		GameState.Instance.CoopType = CoopType.Multiplayer;
		Debug.Log("Restored controls to " + Controls.Instance.GetActive(Identity.Albert).name + " and " + Controls.Instance.GetActive(Identity.Baxter).name);
		HideTo(m_SingleplayerMenuItemName);
		m_SingleplayerMenuItem.Popup.UpdateState(PopupState.SHOW);
	}

	private void SendReady()
	{
		HideTo(m_CoopMenuItemName);

		m_CoopMenuItem.Popup.UpdateState(PopupState.HIDE);
		m_CoopMenuItem.SetSelected(false, -1);
		m_CoopMenuItem.IsDataUpdating = false;
		// The name is copied before the single-player item's name is blanked below; otherwise the
		// coop item would get an empty name.
		m_CoopMenuItem.Data.m_ItemName.text = m_SingleplayerMenuItem.Data.m_ItemName.text;
		m_CoopMenuItem.Data.m_ItemDescription.text = string.Empty;
		m_CoopMenuItem.Data.m_ItemButton.text = string.Empty;

		m_SingleplayerMenuItem.IsDataUpdating = false;
		m_SingleplayerMenuItem.Data.m_ItemName.text = string.Empty;
		m_SingleplayerMenuItem.Data.m_ItemDescription.text = string.Empty;
		m_SingleplayerMenuItem.Data.m_ItemButton.text = string.Empty;

		m_StartEvent.Invoke();
	}

	/// <summary>
	/// Clears this menu's selection, selects the named page, stops tracking controllers, reports
	/// the hide, and resets progress and the popup.
	/// </summary>
	private void HideTo(string a_ShowPage)
	{
		m_Menu.Selected = -1;
		m_MainMenu.SelectByPageName(a_ShowPage);
		Controls.Instance.ControllerChanged -= OnControllerChanged;
		Analytics.Instance.SendDesignMessage(Analytics.AssembleEventID(EventCategory.CONTROLS, ControlsCategory.INSTRUCTIONS), "hide");
		m_Display.ForEach(d => d.Percent = 0.0f);
		Popup.UpdateState(PopupState.HIDE);
	}
	#endregion Methods
}

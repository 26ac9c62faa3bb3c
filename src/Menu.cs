/*
 * Runs a horizontal carousel of MenuItem pages driven by controllers and on-screen pointers.
 * Initialize collects the visible child pages, gives each its index and parks it at the unselected
 * position. Every change of Selected then goes through SetSelected, which plays sounds, toggles
 * the view, updates the switch arrows and tweens pages into slots. OnUpdate turns sideways stick
 * input into single page steps and, for pointer controllers, hit-tests MenuObjects to set the
 * pointer icon and forward clicks. A Selected of -1 means no page is shown.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Menu : ViewLayer {
	
	#region Variables

	public GameObject m_SwitchLeft;
	public GameObject m_SwitchRight;
	public GameObject m_SwitchBack;
	
	public bool m_Debug;
	
	[SerializeField] 
	protected Transform m_UnselectedPosition;

	[SerializeField]
	protected List<Transform> m_MenuPositions = new List<Transform>();

	public string m_SortingLayer = string.Empty;
	
	[SerializeField]
	private Vector2 m_ScrollTime = Vector2.zero;
	public Vector2 ScrollTime { 
		get { return m_ScrollTime;  }
	}
	
	[SerializeField]
	private TweenType m_ScrollEase = TweenType.easeOutQuad;
	public TweenType ScrollEase { 
		get {  return m_ScrollEase; } 
	}
	
	[SerializeField]
	private SoundProperties m_SwitchPageSound;
	[SerializeField]
	private SoundProperties m_SwitchLevelSound;
	
	protected List<MenuItem> m_MenuItems = new List<MenuItem>();

	private int m_Selected = -1;
	/// <summary>
	/// Setting goes through SetSelected even for the current value, so reselecting a page replays
	/// the page sound and restarts its tweens.
	/// </summary>
	public int Selected {
		get { return m_Selected; }
		set { SetSelected(value); }
	}
	
	#endregion
	
	#region Public Functions
	
	/// <summary>
	/// Matches a page's GameObject name among the visible pages; an unknown name logs an error and
	/// leaves the selection as it was.
	/// </summary>
	public void SelectByPageName(string a_Name) {
		int index = m_MenuItems.FindIndex(i => i.name == a_Name);
		if(index != -1) {
			Selected = index;
		} else {
			Debug.LogError("Could not select page by name [" + a_Name + "] for menu " + this.name);
		}
	}

	#endregion

	#region Functions

	protected override void OnViewInactive() {
		base.OnViewInactive();

        if (m_SwitchLeft && m_SwitchRight) {
            Helpers.SetActiveT(m_SwitchLeft, false);
            Helpers.SetActiveT(m_SwitchRight, false);
        }

        if (m_SwitchBack) { Helpers.SetActiveT(m_SwitchBack, false); }
	}
	
	protected override void OnViewActive() {
		base.OnViewActive();
		SetSwitchesActive();
	}
	
	private void SetSelected(int a_Selected) {
		// Entering the carousel (from -1) plays the level sound, and leaving it (to -1) plays it
		// below; moving between pages plays the page sound.
		if (Selected == -1 && a_Selected != -1) {
			if(m_SwitchLevelSound) { m_SwitchLevelSound.Play(SoundOrigin.Menu, 0f);	}
		} else if (a_Selected != -1) {
			if(m_SwitchPageSound) { m_SwitchPageSound.Play(SoundOrigin.Menu, 0f);	}
		}

		m_Selected = a_Selected;
		IsViewActive = a_Selected == -1 ? false : true;
		
		SetSwitchesActive();

		if(a_Selected == -1) {
			for(int i = 0; i < m_MenuItems.Count; i++) {
				m_MenuItems[i].TweenTo(m_UnselectedPosition);
			}
			if(m_SwitchLevelSound) { m_SwitchLevelSound.Play(SoundOrigin.Menu, 0f);	}

		} else {
			// Item i goes to slot mid - selected + i, so the selected page lands in the middle
			// slot: with 5 positions mid is 2, and selecting 1 sends items 0, 1 and 2 to slots 1,
			// 2 and 3.
			int mid = (m_MenuPositions.Count - 1) / 2;
			for(int i = 0; i < m_MenuItems.Count; i++) {
				Transform t = m_MenuPositions[mid - a_Selected + i];
				MenuItem item = m_MenuItems[i];
				item.TweenTo(t);
				m_MenuItems[i].SetSelected(i == m_Selected, m_Selected);

				// Only renderers on m_SortingLayer change. The last two digits are kept as the
				// order within the page and 100 is taken off per step away: 1005 stays 1005 at
				// depth 0 and becomes 805 at depth 2.
				int depth = Mathf.Abs(a_Selected - i);
				foreach(Renderer r in item.GetComponentsInChildren<Renderer>(true).Where(r => r.sortingLayerName == m_SortingLayer)) {
					int order = r.sortingOrder % 100;
					r.sortingOrder = 1000 - (depth * 100) + order;
				}
			}
		}
	}
	
	/// <summary>
	/// Left shows when a page before the selection exists, right when one after it exists; nothing
	/// changes while the view is inactive.
	/// </summary>
	private void SetSwitchesActive() {
        if (m_SwitchLeft && m_SwitchRight && IsViewActive) {
            Helpers.SetActiveT(m_SwitchLeft, m_Selected > 0);
            Helpers.SetActiveT(m_SwitchRight, m_Selected >= 0 && m_Selected < m_MenuItems.Count - 1);
        }

        if (m_SwitchBack && IsViewActive) { Helpers.SetActiveT(m_SwitchBack, true); }
	}

	public override void Initialize() {
		base.Initialize ();
		// Pages with IsVisible false are dropped before indexing, so indices count only visible
		// pages.
		m_MenuItems = GetComponentsInChildren<MenuItem>(true).ToList();
		m_MenuItems.RemoveAll(m => !m.IsVisible);
		for(int i = 0; i < m_MenuItems.Count; i++) {
			m_MenuItems[i].Setup(this, i);
			m_MenuItems[i].transform.position = m_UnselectedPosition.position;
		}
	}

    protected override void OnUpdate() {
		base.OnUpdate ();

		List<Character> characters = Level.Instance.GetCharacters(Identity.All);
		// Only characters not using the pointer, with a stick more horizontal than vertical,
		// count, and left is tested first. The latch clears only when no one pushes sideways, so
		// holding the stick moves one page.
		if(characters.Exists(c => !c.Controller.PointerInLevels && Mathf.Abs(c.Controller.Direction(Separation.Individual).x) > Mathf.Abs(c.Controller.Direction(Separation.Individual).y) && c.Controller.Direction(Separation.Individual).x < -0.01f)) {
			if(!m_HasDirectionBeenPressed) {
				SwitchLeft();
				m_HasDirectionBeenPressed = true;
			}
		} else if(characters.Exists(c => !c.Controller.PointerInLevels && Mathf.Abs(c.Controller.Direction(Separation.Individual).x) > Mathf.Abs(c.Controller.Direction(Separation.Individual).y) && c.Controller.Direction(Separation.Individual).x > 0.01f)) {
			if(!m_HasDirectionBeenPressed) {
				SwitchRight();
				m_HasDirectionBeenPressed = true;
			}
		} else {
			m_HasDirectionBeenPressed = false;
		}
		
		foreach(Character character in characters) {
			IController controller = character.Controller;
			if(controller && controller.PointerInLevels) {
				// Among MenuObjects under the pointer the largest z wins, skipping on-page objects
				// whose parent page is not selected.
				MenuObject hover = Physics2D.OverlapPointAll(character.m_Pointer.transform.position).Where(c => c.GetComponent<MenuObject>())
					.OrderByDescending(c => c.transform.position.z).ToList().ConvertAll(c => c.GetComponent<MenuObject>()).Where(m => !m.m_IsOnPage || m.GetComponentInParent<MenuItem>().IsSelected()).FirstOrDefault();
				if(hover) {
					character.m_Pointer.Icon = hover.m_Icon;
					character.m_Pointer.transform.SetAngle(hover.m_Angle);
					if(hover.m_OnHover != null) { hover.m_OnHover(hover); }
					if(controller.PrimaryDown(Separation.Combined)) {
						if(hover.m_SelectSound) { hover.m_SelectSound.Play(SoundOrigin.Menu, 0f); }
						if(hover.m_OnClick != null) {  hover.m_OnClick.Invoke(); }
						MenuItem item = hover.GetComponentInParent<MenuItem>();
						if(item) { item.OnClick(); }
					}
				} else {
					character.m_Pointer.Icon = PointerIcon.Default;
					character.m_Pointer.transform.SetAngle(0);
				}
			} else if(m_Selected != -1 && controller.PrimaryDown(Separation.Combined)) {
				MenuItem item = m_MenuItems.ElementAtOrDefault(m_Selected);
				if(item) {
					item.OnClick();
				}
			}
		}
	}

	private bool m_HasDirectionBeenPressed = false;
	
	public void SwitchLeft() {
		if(Selected > 0) { Selected = Selected - 1; }
	}
	
	/// <summary>
	/// From -1 this selects page 0 when any page exists, while SwitchLeft does nothing from -1.
	/// </summary>
	public void SwitchRight() {
		if(Selected < m_MenuItems.Count - 1) { Selected = Selected + 1; }
	}

	#endregion
}

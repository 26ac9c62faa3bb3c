/*
 * A page holding a vertical list of MenuObjects flagged m_MenuItemList, chosen by stick, pointer
 * hover or the primary input, with a highlight that tweens to the chosen entry. Setup collects the
 * list and hooks each entry's hover to SelectMenuObject. SetSelected and OnUpdate then move
 * m_Selected through SelectMenuObject.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class OptionsMenuItem : MenuItem  {

	#region Variables

	[SerializeField]
	private UnityEvent m_BackEvent;

	private List<MenuObject> m_MenuObjects = new List<MenuObject>();
	[SerializeField]
	private GameObject m_SelectedHighlight;
	private int m_Selected = 0;
	private bool m_HasDirectionBeenPressed = false;

	#endregion

	#region Functions

	public override void Setup(Menu a_Menu, int a_Index) {
		base.Setup(a_Menu, a_Index);

		m_MenuObjects = GetComponentsInChildren<MenuObject>(true).Where(m => m.m_MenuItemList).ToList();
		m_MenuObjects.ForEach(m => m.m_OnHover += SelectMenuObject);
		
		// The highlight starts hidden on the first entry.
		if(m_SelectedHighlight && m_MenuObjects.Count > 0) {
			m_SelectedHighlight.SetActiveT(false);
			m_SelectedHighlight.transform.position = m_MenuObjects.FirstOrDefault().transform.position;
		}
	}

	public override void SetSelected(bool a_Selected, int a_SelectedIndex) {
		base.SetSelected(a_Selected, a_SelectedIndex);
		if(!a_Selected) {
			SelectMenuObject(-1);
		} else if(a_Selected) {
			// The base call has already set m_IsSelected, and m_Selected equals itself, so this
			// only shows the highlight without moving it or playing a sound.
			SelectMenuObject(m_Selected);
		}
	}

	private void SelectMenuObject(MenuObject a_MenuObject) {
		SelectMenuObject(m_MenuObjects.IndexOf(a_MenuObject));
	}

	/// <summary>
	/// -1 hides the highlight. Other indices move it and play the entry's switch sound only when
	/// this page is selected and the index differs from the current one. An index outside the list
	/// matches no entry and leaves m_Selected unchanged.
	/// </summary>
	private void SelectMenuObject(int a_Index) {

		if(a_Index == -1) {
			m_SelectedHighlight.SetActiveT(false);
		} else {
			if(m_IsSelected) {
				m_SelectedHighlight.SetActiveT(true);
			}

			for(int i = 0; i < m_MenuObjects.Count; i++) {
				if(m_IsSelected && i == a_Index && m_Selected != a_Index) {
					m_Selected = a_Index;
					if(m_SelectedHighlight) {
						LeanTween.moveLocal(m_SelectedHighlight, m_MenuObjects[i].transform.localPosition, .1f).setEase(TweenType.easeInOutQuad);
					}

					if(m_MenuObjects[i].m_SwitchSound) {
						m_MenuObjects[i].m_SwitchSound.Play(SoundOrigin.Menu, 0f);
					}
				}
			}
		}
	}

	protected override void OnUpdate() {
		base.OnUpdate();
		List<Character> characters = Level.Instance.GetCharacters(Identity.All);

		if(characters.Exists(c => c.Controller.BackDown(Separation.Individual))) {
			StartCoroutine(BackEvent());
		}

		// Down moves to the next entry, and up moves to the previous one only above index 0; the
		// latch allows one step per push.
		if(characters.Exists(c => !c.Controller.PointerInLevels && Mathf.Abs(c.Controller.Direction(Separation.Individual).y) > Mathf.Abs(c.Controller.Direction(Separation.Individual).x) && c.Controller.Direction(Separation.Individual).y < -0.01f) ) {
			if(!m_HasDirectionBeenPressed) {
				m_HasDirectionBeenPressed = true;
				SelectMenuObject(m_Selected + 1);
			}
		} else if(characters.Exists(c => !c.Controller.PointerInLevels && Mathf.Abs(c.Controller.Direction(Separation.Individual).y) > Mathf.Abs(c.Controller.Direction(Separation.Individual).x) && c.Controller.Direction(Separation.Individual).y > 0.01f) ) {
			if(!m_HasDirectionBeenPressed && m_Selected > 0) {
				m_HasDirectionBeenPressed = true;
				SelectMenuObject(m_Selected - 1);
			}
		} else {
			m_HasDirectionBeenPressed = false;
		}
		
		if(characters.Exists(c => !c.Controller.PointerInLevels && c.Controller.PrimaryDown(Separation.Combined))) {
			MenuObject menuObject = m_MenuObjects[m_Selected];
			if(menuObject.m_SelectSound) {
				menuObject.m_SelectSound.Play(SoundOrigin.Menu, 0f);
			}
			if(menuObject.m_OnClick != null) {
				menuObject.m_OnClick.Invoke();
			}
		}
	}

	/// <summary>
	/// The back event fires on the next frame instead of during this update.
	/// </summary>
	private IEnumerator BackEvent() {
		yield return null;
		if(m_BackEvent != null) {
			m_BackEvent.Invoke();
		}
	}

	#endregion
	
}

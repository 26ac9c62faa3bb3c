/*
 * Marks a 2D collider as a menu pointer target, carrying its icon, angle, callbacks, sounds, and
 * page and list flags.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Collider2D))]
public class MenuObject : MonoBehaviour {
	
	#region Variables

	public bool m_MenuItemList = false;
	public PointerIcon m_Icon;
	public float m_Angle = 0;
	public UnityEvent m_OnClick;
	public System.Action<MenuObject> m_OnHover;
	public SoundProperties m_SwitchSound;
	public SoundProperties m_SelectSound;
	
	public bool m_IsOnPage = true;

	#endregion
}

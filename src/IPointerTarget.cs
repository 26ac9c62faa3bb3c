using UnityEngine;

/// <summary>
/// Implemented by anything the pointer can hover, drag, or click.
/// </summary>
public interface IPointerTarget
{
	// Returns true if we should continue hovering, false if an hover was not actually triggered.
	bool OnPointerHover(Pointer a_Pointer, IController a_Controller);
	/// <summary>
	/// Returns a bool like the hover call above it.
	/// </summary>
	bool OnPointerDrag(Pointer a_Pointer, IController a_Controller);
	void OnPointerEnter(Pointer a_Pointer);
	void OnPointerLeave(Pointer a_Pointer);
	void OnPointerDown(Pointer a_Pointer);
	void OnPointerUp(Pointer a_Pointer);
	bool CanPointerInteract(Pointer a_Pointer);
	PointerIcon GetPointerIcon();
	GameObject GetGameObject();
}

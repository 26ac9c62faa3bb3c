/*
 * Wraps a SpriteRenderer, defaulting to this object's own, and exposes its sprite and the active
 * state of the renderer's GameObject.
 */
using UnityEngine;

public class Icon : MonoBehaviour {
	[Tooltip("Self if null.")]
	public SpriteRenderer m_Renderer;

	void Awake () {
		if (m_Renderer == null) {
			m_Renderer = GetComponent<SpriteRenderer>();
		}

		if (m_Renderer == null) {
			Debug.LogWarning("Icon has no renderer!", this);
		}
	}

	public Sprite Sprite {
		get { return m_Renderer.sprite; }
		set { m_Renderer.sprite = value; }
	}

	public bool Visible {
		get { return m_Renderer.gameObject.activeSelfT(); }
		set { m_Renderer.gameObject.SetActiveT(value); }
	}
}

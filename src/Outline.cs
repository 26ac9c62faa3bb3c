using System.Collections.Generic;
using UnityEngine;

public class Outline : MonoBehaviour {
	[SerializeField] List<SpriteRenderer> m_Sprites = new List<SpriteRenderer>();
	[SerializeField] Transform m_Center;

	float m_Width;
	float m_TargetWidth;
	float m_ChangeSpeed = 0.75f;
	List<SpriteRenderer> m_Outlines = new List<SpriteRenderer>();

	public Vector2 Center {
		get { return m_Center ? m_Center.transform.position : transform.position; }
	}

	/// <summary>
	/// Creates a black copy of each sprite behind it, one sorting order lower, as the outline.
	/// </summary>
	void Start () {
		foreach (var ms in m_Sprites) {
			var go = new GameObject("Outline");
			go.transform.SetParent(ms.transform, false);
			go.layer = LayerMask.NameToLayer("Micros");
			// AddComponent with an existing component is a helper that copies it; how it copies is
			// not shown here.
			var sr = go.AddComponent(ms);
			sr.SetColor(Color.black);
			sr.sortingLayerName = ms.sortingLayerName;
			sr.sortingOrder = ms.sortingOrder - 1;
			sr.sharedMaterial = Resources.Load<Material>("Materials/Outline");
			m_Outlines.Add(sr);
			go.SetMicroRenderProperties();
		}
	}

	void Update () {
		// Width eases toward its target at 0.75 units per second of game time, and rescales only
		// while it changes.
		float width = Mathf.MoveTowards(m_Width, m_TargetWidth, m_ChangeSpeed * GameTime.delta);
		if (width != m_Width) {
			m_Width = width;
			UpdateInternal();
		}
	}

	void UpdateInternal () {
		foreach (var o in m_Outlines) {
			// The bounds of the sprite it copies, which the outline's own scale does not change.
			Vector2 orig = o.transform.parent.GetComponent<SpriteRenderer>().bounds.size;

			// Increase the scale of the sprite but factor the rotation of the parent in
			// We also need to factor in the world scale of the object
			Vector2 localSize = transform.TransformVector(orig);
			// Adds the width on every side in world space, converted back to local scale so
			// rotation and parent scale do not skew the outline.
			Vector2 increased = localSize + (Vector2)transform.TransformDirection(Vector2.one) * m_Width * 2f;
			Vector2 unrotated = transform.InverseTransformVector(increased);
			// Zero-sized sprite bounds would divide by zero here.
			o.transform.localScale = new Vector2(unrotated.x / orig.x, unrotated.y / orig.y);
		}
	}

	public void SetWidth (float a_Width) {
		m_TargetWidth = a_Width;
	}

	/// <summary>
	/// Outline objects are destroyed separately because they are parented to the sprites, not to
	/// this object.
	/// </summary>
	public void Remove () {
		m_Outlines.ForEach((o) => Destroy(o.gameObject));
		Destroy(this);
	}
}

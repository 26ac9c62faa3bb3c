using UnityEngine;

[ExecuteInEditMode]
public class Anchor : MonoBehaviour {
	public GameObject m_Target;
	public TextAnchor m_Anchor = TextAnchor.MiddleCenter;
	public bool m_ContinuousUpdate = false;
	public bool m_UseCollider = true;

	Vector3 m_LastCentre = Vector3.zero;
	Vector3 m_LastExtents = Vector3.zero;
	TextAnchor m_LastAnchor = TextAnchor.UpperLeft;

	void Start () {
		if (Application.isPlaying && m_Target == null) {
			Debug.LogWarning("Anchor script needs a target. " + gameObject.name);
		}

		Align();
	}

	void OnEnable () {
		Align();
	}

	void Update () {		
		if (m_ContinuousUpdate) {
			Align();
		}
	}

	/// <summary>
	/// Moves this object to a point on the target's collider or renderer bounds chosen by m_Anchor.
	/// </summary>
	public void Align () {
		if (m_Target == null) {
			return;
		}


		var tc = m_Target.GetComponent<Collider2D>();
		// With m_UseCollider set and no Collider2D, alignment is skipped; with it unset the target
		// must have a Renderer.
		if (m_UseCollider && tc == null) {
			return;
		}

		Vector3 centre = m_UseCollider ? tc.bounds.center : m_Target.GetComponent<Renderer>().bounds.center;
		Vector3 extents = m_UseCollider ? tc.bounds.extents : m_Target.GetComponent<Renderer>().bounds.extents;

		// Cached bounds and anchor skip the work when the target has not moved or resized and the
		// anchor is unchanged; the cache starts at zero and UpperLeft, so an upper left anchor on a
		// target at the origin with zero extents is never aligned.
		if (centre == m_LastCentre && extents == m_LastExtents && m_Anchor == m_LastAnchor) {
			return;
		}

		m_LastCentre = centre;
		m_LastExtents = extents;
		m_LastAnchor = m_Anchor;

		// Setup anchor X
		Vector2 anchor = centre;

		// Left
		if (m_Anchor == TextAnchor.UpperLeft || m_Anchor == TextAnchor.MiddleLeft || m_Anchor == TextAnchor.LowerLeft) {
			anchor.x = centre.x - extents.x;

		// Right
		} else if (m_Anchor == TextAnchor.UpperRight || m_Anchor == TextAnchor.MiddleRight || m_Anchor == TextAnchor.LowerRight) {
			anchor.x = centre.x + extents.x;
		}

		// Setup anchor Y
		// Top
		if (m_Anchor == TextAnchor.UpperLeft || m_Anchor == TextAnchor.UpperCenter || m_Anchor == TextAnchor.UpperRight) {
			anchor.y = centre.y + extents.y;

		// Bottom
		} else if (m_Anchor == TextAnchor.LowerLeft || m_Anchor == TextAnchor.LowerCenter || m_Anchor == TextAnchor.LowerRight) {
			anchor.y = centre.y - extents.y;
		}


		// Assigning the Vector2 sets z to zero.
		transform.position = anchor;
	}
}

/*
 * A connector that pulls its object into alignment when it comes near a compatible point under a
 * shared ancestor. It then welds (disables and links both points), glues (reparents onto the
 * partner and moves its snap points there), or simply holds until unsnapped. TestAndSnap finds a
 * partner with FindSnap and calls Snap, and Update re-applies the alignment every frame while
 * m_CurrentSnap is set. The m_Attached link is set on both points. A point whose object has no
 * Rigidbody2D counts as attached and acts as a fixed anchor.
 */
using UnityEngine;
using System.Collections.Generic;

public class SnapPoint : MonoBehaviour {
	public bool m_SnapRotation = true;
	public bool m_SnapPosition = true;
	public Axis m_Direction;
	public bool m_Permanent = true;
	public bool m_WeldOnSnap = true;
	public bool m_GlueOnSnap;
	public bool m_OnlySnapToAttached = true;
	public float m_SpawnAngle;
	public List<SnapPoint> m_OnlySnapWith = new List<SnapPoint>();
	
	public List<GameObject> m_SpawnOnAttach = new List<GameObject>();
	
	public SoundProperties m_SnapSound;
	public SoundProperties m_UnsnapSound;
	
	public float m_SnapRadius = 0.1f;
	public float m_UnsnapRadius = 0.2f;
	
	public Vector2 m_Centre = Vector2.zero;
	public string m_SendSnapEvent = string.Empty;
	public string m_SendUnsnapEvent = string.Empty;
	public string m_SendUnweldEvent = string.Empty;
	
	public int m_ParentDepth = 1;
	public bool m_SendAnalytics = false;
	
	[Tooltip("By default snap points are run by micro objects")]
	public bool m_SelfUpdate = false;
	
	private Rigidbody2D m_RigidBody;
	private SnapPoint m_Attached;
	private SnapPoint m_CurrentSnap;
	
	/// <summary>
	/// Tolerance in degrees for a direction match when rotation is not snapped.
	/// </summary>
	private float m_MatchAngleEpsilon = 2f;
	
	public bool IsAttached {
		get {
			return m_Attached != null || m_RigidBody == null;	// No attached points
		}
	}
	
	public SnapPoint CurrentAttached {
		get {
			// For an anchor point with no rigidbody and no link, this is null.
			return IsAttached ? m_Attached : null;
		}
	}
	
	public SnapPoint CurrentSnap {
		get {
			return m_CurrentSnap;
		}
	}
	
	void Awake() {
		m_RigidBody = GetComponent<Rigidbody2D>();
	}
	
	void Update() {
		// Without m_SelfUpdate, TestAndSnap must be called from elsewhere; the alignment below
		// runs either way.
		if (m_SelfUpdate) {
			TestAndSnap();
		}
		
		UpdateCurrentSnapPosition();
	}
	
	public bool TestAndSnap() {
		SnapPoint staticPair = FindSnap();
		if (staticPair) {
			// FindSnap returns nothing while a snap is current, so here Unsnap mainly makes the
			// rigidbody non-kinematic at its present position before Snap aligns it again.
			Unsnap (transform.position);
			return Snap(staticPair);
		}
		
		return false;
	}
	
	bool UpdateCurrentSnapPosition() {
		if (m_CurrentSnap == null) {
			return false;
		}
		
		// Points face each other, so this point's direction is turned onto the reverse of the
		// partner's; a partner facing up means this point must face down.
		Vector2 staticDir = -m_CurrentSnap.GetDirection();
		Vector2 playerDir = GetDirection ();
		float angleDelta = Helpers.SignedAngle(playerDir, staticDir);
		
		if (m_SnapRotation) {
			transform.AddAngle(angleDelta);
		} else if (Vector2.Angle(staticDir, playerDir) > m_MatchAngleEpsilon) {
			return false;
		}
		
		if (m_SnapPosition) {
			// GetOffset is the centre rotated and scaled into world space without translation. It
			// is taken after the rotation, so subtracting it puts this point's centre exactly on
			// the partner's.
			Vector2 offset = GetOffset();
			transform.position = m_CurrentSnap.GetPosition() - offset;
		}
		
		// Kinematic mode and the Move calls keep physics from pulling the body away from the
		// aligned pose.
		if (m_RigidBody != null) {
			Helpers.SetKinematic(m_RigidBody, true);
			if (m_SnapPosition) {
				m_RigidBody.MovePosition(transform.position);
			}
			if (m_SnapRotation) {
				m_RigidBody.MoveRotation(transform.GetAngle());
			}
		}
		
		return true;
	}
	
	SnapPoint[] FindAllSnaps() {
		Transform parent = transform.GetParent(m_ParentDepth);
		// Candidates are SnapPoints under the transform GetParent(m_ParentDepth) returns;
		// GetComponentsInChildren without arguments skips inactive objects.
		return parent.GetComponentsInChildren<SnapPoint>();
	}
	
	SnapPoint FindSnap() {
		if (!enabled || IsAttached || m_CurrentSnap != null || transform.parent == null) {	// Already attached, can't snap to anywhere
			return null;
		}
		
		SnapPoint[] snaps = FindAllSnaps();
		Vector2 pos = GetPosition();
		
		foreach(SnapPoint other in snaps) {
		
			// Also skips other points on the same object.
			if (other == this || other == m_CurrentSnap || other.gameObject == gameObject) {	// If im snapping to myself!
				continue;
			}
				
			if (!other.IsAttached && m_OnlySnapToAttached) {	// Can't snap to something that is not attached
				continue;
			}
		
			// The first candidate that passes wins. The radius is the smaller of the two (0.1 and
			// 0.3 require closer than 0.1), and an empty m_OnlySnapWith allows any partner.
			if (other.enabled	// Point may be static
				&& Vector2.Distance(other.GetPosition(), pos) < Mathf.Min(other.m_SnapRadius, m_SnapRadius)	// In snap radius
				&& (m_OnlySnapWith.Count == 0 || (m_OnlySnapWith.Contains(other)))
				&& (m_SnapRotation || Vector2.Angle(-GetDirection (), other.GetDirection()) < m_MatchAngleEpsilon)	// If we rotate we don't care about angle between direction, if we don't then make sure we don't snap to something that will not fit
				) {
				return other;
			}
		}
		
		return null;
	}
	
	bool Snap(SnapPoint a_Static) {
		
		if (a_Static == null) {
			Debug.LogWarning ("Trying to snap with no Current pair!");
			return false;
		}
		
		m_CurrentSnap = a_Static;
		if (!UpdateCurrentSnapPosition()) {
			return false;
		}
		
		if (m_WeldOnSnap) {
			Weld ();
		} else if (m_GlueOnSnap) {
			Glue ();
		} else {
			// With neither weld nor glue, the partner is disabled so nothing else snaps to it, and
			// Update keeps holding this object; Unsnap re-enables the partner.
			CurrentSnap.enabled = false;
		}

		if (m_SnapSound) {
			m_SnapSound.Play(transform.position, SoundOrigin.Micro);
		}

		if (m_SendAnalytics) {
			SendAnalytics();
		}
	
		// Both points' snap events are sent, each carrying its own point.
		Events.Send(this, a_Static.m_SendSnapEvent, a_Static);
		Events.Send (this, m_SendSnapEvent, this);
		return true;
	}
	
	/// <summary>
	/// Re-enables the partner, makes the rigidbody dynamic, moves it to a_MovePosition and returns
	/// false in every case.
	/// </summary>
	public bool Unsnap(Vector2 a_MovePosition) {
		
		if (m_CurrentSnap) {
			m_CurrentSnap.enabled = true;

			if (m_UnsnapSound) {
				m_UnsnapSound.Play(transform.position, SoundOrigin.Micro);
			}
	
			Events.Send(this, m_CurrentSnap.m_SendUnsnapEvent, m_CurrentSnap);
			Events.Send (this, m_SendUnsnapEvent, this);
		}
		
		if (m_RigidBody) {
			Helpers.SetKinematic(m_RigidBody, false);
			m_RigidBody.MovePosition(a_MovePosition);
			transform.position = a_MovePosition;
		}
		
		m_CurrentSnap = null;
		return false;
	}
	
	bool Weld() {
		// Disabling this component stops its Update and m_CurrentSnap is cleared, so alignment is
		// no longer re-applied and the kinematic body stays put.
		enabled = false;
		CurrentSnap.enabled = false;
		
		CurrentSnap.m_Attached = this;
		m_Attached = CurrentSnap;
		m_CurrentSnap = null;
	
		SpawnOnAttach();
		
		if (m_RigidBody != null) {
			Helpers.SetKinematic(m_RigidBody, true);
		}
		
		MicroObject micro = GetComponent<MicroObject>();
		// A permanent weld makes the object unselectable and releases the pointer.
		if (micro != null && m_Permanent) {
			micro.m_Selectable = false;
			micro.ClearPointer();
		}
		
		return true;
	}
	
	bool Glue() {
		enabled = false;
		CurrentSnap.enabled = false;
		
		CurrentSnap.m_Attached = this;
		m_Attached = CurrentSnap;
		m_CurrentSnap = null;
	
		SpawnOnAttach();
		
		// Removing the rigidbody and MicroObjectMove leaves the object moving only as a child of
		// the partner.
		Destroy (m_RigidBody);
		m_RigidBody = null;
		
		MicroObjectMove move = GetComponent<MicroObjectMove>();
		Destroy (move);
		
		// Collected before reparenting, so the search uses the old hierarchy.
		SnapPoint[] newSnaps = FindAllSnaps();
		
		transform.parent = CurrentAttached.transform;
		// This object's position relative to the partner, rotated into the partner's axes without
		// scaling.
		Vector2 offset = CurrentAttached.transform.InverseTransformDirection(transform.position - CurrentAttached.transform.position);
		
		SnapPoint[] snapPoints = GetComponents<SnapPoint>();
		// For each SnapPoint here, a counterpart is added to the partner's object and other
		// points' filters are redirected to it. The original is then destroyed, so the glued
		// assembly's connectors live on the partner.
		foreach(SnapPoint snap in snapPoints) {
			SnapPoint copySnap = Helpers.AddComponent (CurrentAttached.gameObject, snap);
			foreach(SnapPoint newS in newSnaps) {
				Helpers.Replace(newS.m_OnlySnapWith, snap, copySnap);
			}
			copySnap.m_Centre += offset;
			copySnap.m_RigidBody = copySnap.GetComponent<Rigidbody2D>();
			copySnap.enabled = snap.enabled;
			
			// The partner's link is moved to the counterpart before the original is destroyed.
			if (CurrentAttached.m_Attached == snap) {
				CurrentAttached.m_Attached = copySnap;
			}
			
			MovementSound mSound = snap.GetComponent<MovementSound>();
			if (mSound)	{
				Destroy(mSound);
			}
			
			Destroy (snap);
		}
		
		return true;
	}
	
	void SpawnOnAttach() {
		if (m_SpawnOnAttach.Count > 0) {
			// Spawns one randomly picked prefab at the point's centre, rotated by m_SpawnAngle and
			// parented here.
			GameObject newObj = Instantiate (Helpers.PickRandom (m_SpawnOnAttach), GetPosition(), Helpers.QuaternionFromAngle(m_SpawnAngle)) as GameObject;
			newObj.transform.parent = transform;
		}
	}

	void SendAnalytics() {
		string val = CurrentAttached ? Analytics.AssembleValue(name, CurrentAttached.name) : name;
		DeepSingleton<Analytics>.Instance.SendDesignMessage(Analytics.AssembleEventID(EventCategory.MICRO, MicroCategory.SNAP), val);
	}

	public Vector2 GetPosition() {
		// m_Centre is local; this returns the world point.
		return transform.TransformPoint(m_Centre);
	}
	
	public Vector2 GetDirection() {
		return transform.TransformDirection(m_Direction.ToVector2());
	}
	
	Vector2 GetOffset() {
		return transform.TransformDirection(m_Centre);
	}
	
	void OnDrawGizmos() {
		if (!enabled) {
			return;
		}
		
		Gizmos.color = Color.magenta;
		Gizmos.DrawWireSphere(GetPosition(), m_SnapRadius);
		
		Gizmos.color = Color.blue;
		Gizmos.DrawLine (GetPosition(), GetPosition() + ((Vector2)transform.TransformDirection(m_Direction.ToVector3() * 0.2f)));
	}
}

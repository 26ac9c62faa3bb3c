/*
 * Builds matched SnapPoints at runtime from one placed marker. Each reference object gets a point
 * facing m_Direction, and each other object gets one facing the opposite way. Every point is
 * centred on the marker's position, expressed in its own object's local space. Shared settings are
 * copied through Setup, points can be restricted to their partners, and the marker destroys itself
 * at the end of Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class SnapPointSetup : MonoBehaviour {
	public bool m_SnapRotation = true;
	public bool m_SnapPosition = true;
	public Axis m_Direction;
	public bool m_Permanent = true;
	public bool m_WeldOnSnap = true;
	public bool m_GlueOnSnap;
	public bool m_OnlySnapToWelded = true;
	public bool m_OnlySnapWithPartners = false;
	public float m_SpawnAngle;
	
	public List<GameObject> m_ReferenceObjects = new List<GameObject>();
	public List<GameObject> m_OtherObjects = new List<GameObject>();
	public List<GameObject> m_SpawnOnAttach = new List<GameObject>();
	
	public SoundProperties m_SnapSound;
	public SoundProperties m_UnsnapSound;
	
	public float m_SnapRadius = 0.1f;
	public float m_UnsnapRadius = 0.2f;
	
	public string m_SendSnapEvent = string.Empty;
	public string m_SendUnsnapEvent = string.Empty;
	public string m_SendUnweldEvent = string.Empty;
	
	public int m_ParentDepth = 1;
	public bool m_SendAnalytics = false;
	
	[Tooltip("By default snap points are run by micro objects")]
	public bool m_SelfUpdate = false;

	void Awake() {
		
		List<SnapPoint> referenceSnaps = new List<SnapPoint>();
		foreach (GameObject reference in m_ReferenceObjects) {
			SnapPoint snap = reference.AddComponent<SnapPoint>();
			referenceSnaps.Add (snap);
			
			Setup (snap);
			snap.m_Direction = m_Direction;
			// Stored in the reference's local space, so the new point's GetPosition lands on the
			// marker while the objects stay where they are.
			snap.m_Centre = reference.transform.InverseTransformPoint(transform.position);
		}
		
		List<SnapPoint> otherSnaps = new List<SnapPoint>();
		foreach (GameObject other in m_OtherObjects) {
			SnapPoint snap = other.AddComponent<SnapPoint>();
			otherSnaps.Add (snap);
			
			Setup (snap);
			// The opposite direction makes pairs face each other, so FindSnap's angle test sees 0
			// degrees between them.
			snap.m_Direction = m_Direction.Opposite();
			snap.m_Centre = other.transform.InverseTransformPoint(transform.position);
		}

		if (m_OnlySnapWithPartners) {
			// Each reference point accepts only the other-object points, and vice versa.
			referenceSnaps.ForEach (s => s.m_OnlySnapWith.AddRangeOnce(otherSnaps));
			otherSnaps.ForEach (s => s.m_OnlySnapWith.AddRangeOnce(referenceSnaps));
		}
		
		// Destroying the marker leaves only the added SnapPoints.
		Destroy(gameObject);
	}
	
	void Setup(SnapPoint a_SnapPoint) {
	
		a_SnapPoint.m_SnapRadius = m_SnapRadius;
		a_SnapPoint.m_UnsnapRadius = m_UnsnapRadius;
		a_SnapPoint.m_SendSnapEvent = m_SendSnapEvent;
		a_SnapPoint.m_SendUnsnapEvent = m_SendUnsnapEvent;
		a_SnapPoint.m_SendUnweldEvent = m_SendUnweldEvent;
		
		a_SnapPoint.m_ParentDepth = m_ParentDepth;
		
		a_SnapPoint.m_SnapRotation = m_SnapRotation;
		a_SnapPoint.m_SnapPosition = m_SnapPosition;
		a_SnapPoint.m_Permanent = m_Permanent;
		a_SnapPoint.m_WeldOnSnap = m_WeldOnSnap;
		a_SnapPoint.m_GlueOnSnap = m_GlueOnSnap;
		// m_OnlySnapToWelded feeds m_OnlySnapToAttached.
		a_SnapPoint.m_OnlySnapToAttached = m_OnlySnapToWelded;
		
		// The list is assigned by reference, so every point created here shares one List instance.
		a_SnapPoint.m_SpawnOnAttach = m_SpawnOnAttach;
		a_SnapPoint.m_SpawnAngle = m_SpawnAngle;
		
		a_SnapPoint.m_SnapSound = m_SnapSound;
		a_SnapPoint.m_UnsnapSound = m_UnsnapSound;
		
		a_SnapPoint.m_SendAnalytics = m_SendAnalytics;
		a_SnapPoint.m_SelfUpdate = m_SelfUpdate;
	}
	
	void OnDrawGizmos() {
		Gizmos.color = Color.magenta;
		Gizmos.DrawWireSphere(transform.position, m_SnapRadius);
		
		Gizmos.color = Color.blue;
		Gizmos.DrawLine (transform.position, transform.position + transform.TransformDirection(m_Direction.ToVector3() * 0.2f));
		Gizmos.color = Color.green;
		if (m_SpawnOnAttach.Count > 0) {
			// The green line shows the spawn direction from m_SpawnAngle.
			Gizmos.DrawLine (transform.position, transform.position + transform.TransformDirection(Helpers.Vector2FromAngle(m_SpawnAngle)));
		}
	}
}

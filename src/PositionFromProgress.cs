/*
 * Moves a target along a segment given in this object's local space, from m_Start to m_Start +
 * m_Direction, using the progress value as the fraction. The same segment is drawn as a gizmo.
 */
using UnityEngine;

public class PositionFromProgress : MonoBehaviour {
	public IProgressBar m_Progress;
	public Transform m_Target;
	public Vector2 m_Start = Vector2.zero;
	public Vector2 m_Direction = Vector2.down;
	
	// Update is called once per frame
	void Update () {
		
		if (m_Progress && m_Target) {
			// Vector3.Lerp clamps, so progress 0.5 puts the target at the midpoint and values
			// outside 0..1 hold it at an end.
			m_Target.position = Vector3.Lerp(transform.TransformPoint((Vector3)m_Start), transform.TransformPoint((Vector3)(m_Start + m_Direction)), m_Progress.GetValue());
		}
	}
	
	void OnDrawGizmos() {
		Gizmos.color = Color.yellow;
		Gizmos.DrawLine(transform.TransformPoint((Vector3)m_Start), transform.TransformPoint((Vector3)(m_Start + m_Direction)));
	}
}

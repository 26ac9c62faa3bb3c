/*
 * Poses a three-segment arm toward a target. The base and mid segments share one length and bend
 * symmetrically like a two-link joint, while the end segment points straight along the reach line.
 */
using UnityEngine;

public class ScoopArm : MonoBehaviour {
	public Transform m_Base;
	public float m_BaseMidLength;
	public Transform m_Mid;
	public Transform m_End;
	public float m_EndLength;

	public Transform m_Target;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (m_Target && m_Base && m_Mid && m_End) {
			Vector3 disp = m_Target.position - m_Base.position;
			// Reach is capped at full extension: two base-mid lengths plus the end length.
			float len = Mathf.Min (m_BaseMidLength * 2 + m_EndLength, disp.magnitude);
			disp.Normalize ();
			Vector3 endPos = (m_Base.position + disp * len);
			Vector3 jointPos = endPos - (disp * m_EndLength);
			float jointDisp = (jointPos - m_Base.position).magnitude * 0.5f;
			// cos(gamma) is half the base-to-joint distance over the segment length; for length 1
			// and a joint 1 away, cos is 0.5 and gamma is 60 degrees. Clamp01 keeps Acos in range.
			float gamma = Mathf.Acos (Mathf.Clamp01 (jointDisp / m_BaseMidLength)) * Mathf.Rad2Deg;
			float alpha = Helpers.GetAngle (-disp);
			Helpers.SetAngle (m_Base, alpha - gamma);
			Helpers.SetAngle (m_Mid, alpha + gamma);
			Helpers.SetAngle (m_End, alpha);
		}
	}
}

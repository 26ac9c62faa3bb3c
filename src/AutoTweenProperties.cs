/*
 * TargetedTweenProperties is a serializable base whose Tween and OnDrawGizmos do nothing;
 * transitions call both on every entry of their lists. AutoTweenProperties overrides them to tween
 * a GameObject between initial and target settings, each given as a Transform, a vector and a
 * float. The tween is passed to the inherited Tween overload together with the m_Action flags.
 */
using UnityEngine;

[System.Serializable]
public class TargetedTweenProperties : TweenProperties {
    public virtual void Tween(GameObject a_Object, System.Action a_Callback = null) {

    }

    public virtual void OnDrawGizmos(GameObject a_Object) {

    }
}

[System.Serializable]
public class AutoTweenProperties : TargetedTweenProperties {
	[Tooltip("Set to self if null in ActivateTransition. Else mandatory.")]
	public GameObject m_Object;
	public Transform m_InitialTransform;
	public float m_InitialValue;
	public Transform m_TargetTransform;
	public float m_TargetValue;
	public TweenAction m_Action = TweenAction.MOVE | TweenAction.SCALE | TweenAction.ROTATE;
	public Vector3 m_InitialVector = Vector3.zero;
	public Vector3 m_TargetVector = Vector3.zero;

    public override void Tween(GameObject a_Object, System.Action a_Callback = null) {
		// The first call fills a null m_Object with the caller's object. The field keeps that
		// object, so later calls target it even when a different object is passed.
		if (m_Object == null) {
			m_Object = a_Object;
		}
        Tween(m_Object, m_Action, a_Callback, m_TargetTransform, m_TargetVector, m_TargetValue, m_InitialTransform, m_InitialVector, m_InitialValue);
    }

    /// <summary>
    /// Draws a blue line toward the initial setting and a green line toward the target. Each line
    /// starts at the passed object and ends at the Transform's position when one is set, otherwise
    /// at the object's position plus the vector offset.
    /// </summary>
    public override void OnDrawGizmos(GameObject a_Object) {
        Gizmos.color = Color.blue;
        if (m_InitialTransform) {
            Gizmos.DrawLine(a_Object.transform.position, m_InitialTransform.position);
        } else {
            Gizmos.DrawLine(a_Object.transform.position, a_Object.transform.position + m_InitialVector);
        }
        Gizmos.color = Color.green;
        if (m_TargetTransform) {
            Gizmos.DrawLine(a_Object.transform.position, m_TargetTransform.position);
        } else {
            Gizmos.DrawLine(a_Object.transform.position, a_Object.transform.position + m_TargetVector);
        }
    }
}

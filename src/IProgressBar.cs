/*
 * Holds a target value clamped to 0..1 and a displayed value that follows it. It calls OnSetValue
 * whenever the displayed value changes so that subclasses can redraw.
 */
using System;
using UnityEngine;

public class IProgressBar : MonoBehaviour {
	public float m_Smoothing;
	[Range(0, 1)] public float m_StartValue;

	protected float m_Value;
	protected float m_InternalValue;

	protected virtual void Awake () {
		SetValue(m_StartValue, true);
	}

	public virtual float GetValue (bool a_DisplayValue = false) {
		return a_DisplayValue ? m_InternalValue : m_Value;
	}

	/// Returns true if value was different to current value.
	public bool SetValue (float a_Value, bool a_Snap = false) {
		float current = m_Value;
		float clamped = Mathf.Clamp01(a_Value);
		m_Value = clamped;
		// Zero smoothing or a snap sets the displayed value at once; otherwise Update moves it
		// toward the target.
		if (m_Smoothing == 0 || a_Snap) {
			m_InternalValue = m_Value;
			OnSetValue(m_Value);
		}

		return clamped != current;
	}

	protected virtual void OnSetValue (float a_Value) {}

	protected virtual void Update () {
		if (m_Smoothing != 0 && m_InternalValue != m_Value) {
			// The displayed value moves 1/m_Smoothing per second. With m_Smoothing 0.5 and a 0.1
			// second frame it steps 0.2, and it lands exactly on the target once the gap is
			// smaller than one step.
			float amount = GameTime.delta / m_Smoothing;
			if (Mathf.Abs(m_InternalValue - m_Value) < amount) {
				m_InternalValue = m_Value;
			} else {
				m_InternalValue += Mathf.Sign(m_Value - m_InternalValue) * amount;
			}
			OnSetValue(m_InternalValue);
		}
	}
}

/*
 * Adds the control's per-frame Increment to the progress bar, so the bar follows the control's
 * changes rather than its absolute value.
 */
using UnityEngine;

public class ControlsInputMapping : MonoBehaviour {
	public IProgressBar m_Progress;
	public ControlsInput m_Control;
	
	void Update() {
		if (m_Control && m_Progress) {
			m_Progress.SetValue(m_Progress.GetValue() + m_Control.Increment);
		}
	}
}

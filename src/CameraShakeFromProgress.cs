/*
 * Periodically sets the singleton camera controller's shake offset in a random direction. The
 * offset is scaled by how far the progress value sits between the two m_ShakeBetween thresholds. A
 * new shake is set each time m_ShakeDuration of game time passes.
 */
using UnityEngine;

public class CameraShakeFromProgress : MonoBehaviour {
	[SerializeField]
	private IProgressBar m_Progress;

	[SerializeField]
	private float m_ShakeDuration;

	[SerializeField]
	private float m_Magnitude;

	[SerializeField]
	private Vector2 m_ShakeBetween = Vector2.zero; 
	
	private float m_ShakeTime;
	
	// Update is called once per frame
	void Update () {
		
		if (!gameObject.activeInHierarchy) {
			return;
		}
		
		CameraController controller = MonoSingleton<CameraController>.Instance;
		if (m_Progress && controller) {
			// InverseLerp clamps to 0..1: with m_ShakeBetween (0.5, 1), progress 0.75 gives 0.5
			// and anything at or below 0.5 gives 0, so no shake.
			float value = Mathf.InverseLerp(m_ShakeBetween.x, m_ShakeBetween.y, m_Progress.GetValue ());
			
			m_ShakeTime += GameTime.delta;
			if (m_ShakeTime > m_ShakeDuration) {
				controller.Shake = Helpers.RandomOnUnitCircle3d() * m_Magnitude * value;
				m_ShakeTime = 0f;
			}
		}
	}
}

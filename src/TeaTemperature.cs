/*
 * Turns on the emitter matching the temperature level: 5 scalding, 4 hot, 3 warm, and none for any
 * other level. It updates only when the level changes.
 */
using UnityEngine;

public class TeaTemperature : MonoBehaviour {
	public MultiDescription m_MultiDescription;
	public ParticleSystem m_Scalding;
	public ParticleSystem m_Hot;
	public ParticleSystem m_Warm;
	
	/// <summary>
	/// -1 forces OnChanged on the first Update.
	/// </summary>
	private int m_CurrentState = -1;

	void Update () {
		int tempState = m_MultiDescription.GetValue (DescriptionType.TEMP);
		if (tempState != m_CurrentState) {
			m_CurrentState = tempState;
			OnChanged();
		}
	}
	
	void OnChanged() {
		ParticleSystem.EmissionModule scalding = m_Scalding.emission;
		ParticleSystem.EmissionModule hot = m_Hot.emission;
		ParticleSystem.EmissionModule warm = m_Warm.emission;

		scalding.enabled = m_CurrentState == 5;
		hot.enabled = m_CurrentState == 4;
		warm.enabled = m_CurrentState == 3;
	}
}

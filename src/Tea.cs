/*
 * Runs a tea scene. While the solution is unsolved, the temperature element drops by one every
 * m_TempStepTime of game time. The animator's ready flag mirrors the solved state. If sugar was
 * present at start but none remains now, the micro is asked to cancel.
 */
using UnityEngine;

public class Tea : MonoBehaviour {
	public MultiDescription m_Description;
	public MultiDescriptionSolution m_Solution;
	public Transform m_WatchObjects;
	public Animator m_Animator;

	public string m_SugarName = "SugarBYNAME";
	public string m_AnimatorReadyBool = "IsReady";

	public string m_TempFilter = "Temp";
	public float m_TempStepTime = 12f;

	private int m_SugarCount;
	private float m_TempTime = 0f;

	// Use this for initialization
	void Start () {
		m_SugarCount = Helpers.FindAllContaining(m_WatchObjects, m_SugarName).Count;
	}
	
	// Update is called once per frame
	void Update () {
		// Once solved, the temperature timer stops accumulating but keeps its current count.
		bool readyToSteep = m_Solution.IsSolved;
		
		if (!readyToSteep) {
			m_TempTime += GameTime.delta;
		}

		if (m_TempTime > m_TempStepTime) {
			m_TempTime = 0f;
			m_Description.UpdateElement(DescriptionType.TEMP, -1);
		}

		m_Animator.SetBool(m_AnimatorReadyBool, readyToSteep);

		if (!readyToSteep) {
			// Small hack so that poured sugar is removed
			var sugars = Helpers.FindAllContaining (m_WatchObjects, m_SugarName, false);
			// m_SugarCount is zeroed, so the cancel request is made only once.
			if (sugars.Count == 0 && m_SugarCount > 0) {
				m_SugarCount = 0;
				GetComponent<Micro>().RequestCancel();
			}
		}
	}
}

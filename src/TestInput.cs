/*
 * Each frame, moves this object in X and Y from two input axes.
 */
using UnityEngine;

public class TestInput : MonoBehaviour 
{
	public string m_Character = string.Empty;
	public float m_Sensitivity = 1f;

	void Start()
	{
	}
	
	void Update()
	{
		// Axis names join m_Character with "horizontal" or "vertical".
		Vector3 v = new Vector3(Input.GetAxis(m_Character + "horizontal"), Input.GetAxis(m_Character + "vertical"), 0f);
		transform.position = transform.position + v * m_Sensitivity * GameTime.delta;
	}
}

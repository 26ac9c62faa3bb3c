/*
 * Moves the tip onto the target's position whenever ForceUpdate is called.
 */
using UnityEngine;

public class Tentacle : MonoBehaviour
{
	public Transform m_Target = null;
	public Transform m_Tip = null;

	public void ForceUpdate()
	{
		m_Tip.transform.position = m_Target.transform.position;
	}
}

/*
 * Exposes a DireEffects type as a public field to set in the inspector.
 */
using UnityEngine;

public class DebugTestDireEffect : MonoBehaviour
{
	public DireEffects.Type m_DireEffect;
	
	void Start ()
	{
	}
}

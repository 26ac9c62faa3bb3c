/*
 * Exposes a CoopType as a public field to set in the inspector.
 */
using UnityEngine;

public class DebugTestSingleplayer : MonoBehaviour
{
	public CoopType m_CoopType;

	void Start()
	{
	}
}

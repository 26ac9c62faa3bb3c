/*
 * On start, sets the game state's region to the one chosen in the inspector.
 */
using UnityEngine;

public class DebugTestRegion : MonoBehaviour
{
	public GameRegion m_SetToRegion;
	
	void Start ()
	{
		GameState.Instance.Region = m_SetToRegion;
	}
}

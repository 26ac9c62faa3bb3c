/*
 * Destroys its own GameObject at once in Awake, so the object never outlives Awake.
 */
using UnityEngine;

public class DebugOnlyObject : MonoBehaviour 
{
	void Awake()
	{
		DestroyImmediate(gameObject);
	}
}

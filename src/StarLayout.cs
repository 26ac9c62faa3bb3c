using UnityEngine;

/// <summary>
/// Holds no data or behaviour; the puzzle only keeps a reference to it.
/// </summary>
public class StarLayout : MonoBehaviour
{
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

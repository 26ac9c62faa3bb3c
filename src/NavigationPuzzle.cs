using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Star sprites are indexed by turns left, so the list needs one entry per value from 0 to 3.
/// </summary>
public class NavigationPuzzle : MonoBehaviour
{
	public List<Sprite> m_StarSprites;
	public StarLayout m_StarLayout;
	// Use this for initialization
	void Awake () {
		// Awake keeps a list set in the inspector and makes an empty one only when none is set.
		if (m_StarSprites == null)
			m_StarSprites = new List<Sprite>();
	}

	void Start() {
		GeneratePuzzle();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void GeneratePuzzle()
	{

	}
}

using UnityEngine;

/// <summary>
/// Shows the sprite for its turns left, read from the parent puzzle.
/// </summary>
public class Star : MonoBehaviour
{
	/// <summary>
	/// The range limits only the inspector; UseTurn and RestoreTurn do not clamp.
	/// </summary>
	[Range(0,3)]
	public int m_TurnsLeft;
	public bool m_Start;
	private NavigationPuzzle m_Puzzle;
	// Use this for initialization
	void Start () {
		m_Puzzle = GetComponentInParent<NavigationPuzzle>();
		if(m_Puzzle == null)
		{
			Debug.LogWarning("Star should be part of a navigation puzzle.");
		}
		UpdateGraphic();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void UseTurn()
	{
		m_TurnsLeft--;
		UpdateGraphic();
	}

	public void RestoreTurn()
	{
		m_TurnsLeft++;
		UpdateGraphic();
	}

	void UpdateGraphic()
	{
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		if(sr != null && m_Puzzle != null)
		{
			// Needs a sprite list that covers m_TurnsLeft.
			sr.sprite = m_Puzzle.m_StarSprites[m_TurnsLeft];
		}
	}
}

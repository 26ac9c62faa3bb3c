/*
 * Scatters a random number of the listed splat objects around this object when it starts. Clean
 * hides them all, marks the splat cleaned and destroys the object m_DestroyAfter seconds later.
 * During a load, each object's transition is first told not to play on start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InkSplat : MonoBehaviour
{
	public float m_WithinRadius = 0.1f;
	public List<GameObject> m_Objects = new List<GameObject>();
	public Vector2Int m_Count = new Vector2Int(1, 3);
	public float m_DestroyAfter = 2.0f;

	public bool Cleaned
	{
		get { return m_Cleaned; }
	}

	private bool m_Cleaned = false;

	private void Start()
	{
		if (DeepSingleton<GameState>.Instance.IsLoading)
		{
			m_Objects.ForEach(o => o.GetComponentInChildren<ScriptableActivateTransition>().m_PlayOnStart = false);
		}

		// Only the first count entries of the shuffled list are placed and shown, so count must
		// not exceed m_Objects.Count.
		int count = m_Count.Random();
		m_Objects.Shuffle();
		for (int i = 0; i < count; ++i)
		{
			m_Objects[i].transform.position = (Vector2)transform.position + Dice.InsideUnitCircle() * m_WithinRadius;

			Helpers.SetActiveT(m_Objects[i], true);
		}
	}

	public void Clean(bool cleanedByPlayer)
	{
		if (!m_Cleaned)
		{
			m_Objects.ForEach(o => Helpers.SetActiveT(o, false));
			m_Cleaned = true;
			if(cleanedByPlayer)
			{
				DeepSingleton<GameState>.Instance.IsAnyInkCleaned = true;
			}

			StartCoroutine(DestroyAfterClean());
		}
	}

	private System.Collections.IEnumerator DestroyAfterClean()
	{
		yield return new WaitForSeconds(m_DestroyAfter);
		Destroy(gameObject);
	}
}

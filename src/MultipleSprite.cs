/*
 * Swaps a SpriteRenderer's sprite among named entries, either at random on Awake or by name later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MultipleSpriteEntry {
	public Sprite m_Sprite;
	public string m_Name = string.Empty;
}

[RequireComponent(typeof(SpriteRenderer))]
public class MultipleSprite : MonoBehaviour {
	public bool m_RandomOnAwake;
	public List<MultipleSpriteEntry> m_Sprites = new List<MultipleSpriteEntry>();

	/// <summary>
	/// Picks a random sprite when m_RandomOnAwake is set; otherwise keeps the configured one.
	/// </summary>
	void Awake () {
		if (m_RandomOnAwake) {
			GetComponent<SpriteRenderer>().sprite = m_Sprites.PickRandom().m_Sprite;
		}
	}

	public void SetVisible (string a_Name) {
		bool found = false;
		foreach (var spr in m_Sprites) {
			// Names match case-insensitively and every match is applied, so a duplicated name ends
			// on its last entry; no match only logs a warning.
			if (spr.m_Name.ToLower() == a_Name.ToLower()) {
				found = true;
				GetComponent<SpriteRenderer>().sprite = spr.m_Sprite;
			}
		}

		if (!found) {
			Debug.LogWarning("Trying to set multiple sprite to " + a_Name + ", no listed sprite exists with this name.");
		}
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A template to spawn with its relative chance of being picked.
/// </summary>
[Serializable]
public class GameObjectSpawnChance
{
	public GameObject m_Object;
	[Tooltip("Relative weight; zero or less is never picked.")]
	public float m_Chance = 1f;

	/// <summary>
	/// Draws one entry's object, each with probability m_Chance over the sum of all positive
	/// chances. Null when the list is empty or no entry has a positive chance.
	/// </summary>
	public static GameObject Get(List<GameObjectSpawnChance> a_List)
	{
		if (a_List == null)
		{
			return null;
		}

		float total = 0f;
		GameObjectSpawnChance last = null;
		foreach (GameObjectSpawnChance entry in a_List)
		{
			if (entry != null && entry.m_Chance > 0f)
			{
				total += entry.m_Chance;
				last = entry;
			}
		}
		if (last == null)
		{
			return null;
		}

		float draw = Dice.Value() * total;
		foreach (GameObjectSpawnChance entry in a_List)
		{
			if (entry != null && entry.m_Chance > 0f)
			{
				if (draw < entry.m_Chance)
				{
					return entry.m_Object;
				}
				draw -= entry.m_Chance;
			}
		}
		// A draw of exactly the total lands here.
		return last.m_Object;
	}
}

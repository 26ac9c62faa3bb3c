/*
 * Instantiates the configured character prefabs at points local to this object, hands the spawned
 * characters to the camera controller to follow, and draws the spawn points as gizmos. Spawn only
 * acts when called.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One spawn entry: the prefab, the coop type it appears for (All means every type), a local
/// position and a facing.
/// </summary>
[System.Serializable]
public class SpawnCharacterInfo
{
	public GameObject m_CharacterPrefab;
	public CoopType m_SpawnFor = CoopType.All;
	public Vector2 m_SpawnLocation = Vector2.zero;
	public Facing m_Facing = Facing.Right;
}

/// <summary>
/// spawns characters in the level
/// applies the cooperation types
/// </summary>
public class SpawnCharacters : MonoBehaviour
{
	public List<SpawnCharacterInfo> m_Spawn = new List<SpawnCharacterInfo>();

	List<Color> m_Colors = new List<Color>(new Color[] { Color.blue, Color.red, Color.green });

	public void Spawn()
	{
		List<Character> characters = new List<Character>();

		foreach (var spawner in m_Spawn)
		{
			// Spawn locations are local to this transform.
			Vector2 spawnPosition = transform.TransformPoint(spawner.m_SpawnLocation);

			// Entries whose coop type is neither All nor the game state's current type are
			// skipped.
			if (spawner.m_SpawnFor == CoopType.All || spawner.m_SpawnFor == DeepSingleton<GameState>.Instance.CoopType)
			{
				GameObject instantiated = GameObject.Instantiate(spawner.m_CharacterPrefab, spawnPosition, Quaternion.identity);
				// Drops Unity's (Clone) suffix so the instance keeps the prefab's name.
				instantiated.name = spawner.m_CharacterPrefab.name;
				Character character = instantiated.GetComponent<Character>();

				// Prefabs without a Character are still spawned, but the camera does not follow
				// them.
				if (character)
				{
					characters.Add(character);

					character.SetPosition(spawnPosition, spawner.m_Facing);
					character.Facing = spawner.m_Facing;
				}
			}
		}

		MonoSingleton<CameraController>.Instance.FollowCharacters(characters);
	}

	void OnDrawGizmos()
	{
		for(int i = 0 ; i < m_Spawn.Count ; i++)
		{
			// Only the first three points get their own colour; later ones keep the last colour
			// set, which is green.
			if (i < m_Colors.Count)
			{
				Gizmos.color = m_Colors[i];
			}

			Gizmos.DrawSphere(transform.TransformPoint(m_Spawn[i].m_SpawnLocation), .1f);
		}
	}
}

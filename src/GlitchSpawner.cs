/*
 * Spawns short-lived GlitchSymbol prefabs in one of two modes: at fixed offsets, each on its own
 * random timer, or at random points in a rectangle on a fixed interval. When m_SwitchOnDireEffect
 * is set, Update runs neither mode unless the DireEffects glitch effect is enabled. Spawn skips
 * any point closer than twice m_GlitchRadius to an existing symbol. Each spawned symbol takes this
 * component's sorting layer and the layer of the parent, or of this object if it has no parent.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GlitchSpawnData {
	[HideInInspector] public float m_Time;
	public Vector2 m_Offset = Vector2.zero;
}

public class GlitchSpawner : MonoBehaviour {
	[SerializeField] SpawnType m_Type;
	[SerializeField] GlitchSymbol m_SymbolPrefab;

	// Spawn locations
	[SerializeField] Vector2 m_DataSpawnTime = Vector2.zero;
	[SerializeField] Vector2 m_DataLiveTime = Vector2.zero;
	[SerializeField] List<GlitchSpawnData> m_SpawnData = new List<GlitchSpawnData>();

	// Random rectangle
	[SerializeField] Vector2 m_Rectangle = Vector2.zero;
	[SerializeField] float m_RectLiveTime = 1f;
	public float m_RectSpawnTime = 0;
	float m_RectTime = 0;

	// Shared
	[SerializeField] string m_SortingLayer = "default";
	[SerializeField] bool m_SwitchOnDireEffect = true;
	float m_GlitchRadius = 0.12f;

	public enum SpawnType {
		SpawnDataLocations,
		Rectangle
	}

	void Awake () {
		// Staggers the first spawns: each offset waits a random time drawn with Dice.Random
		// between zero and m_DataSpawnTime.x.
		m_SpawnData.ForEach((s) => s.m_Time = Dice.Random(new Vector2(0, m_DataSpawnTime.x)));
	}

	void Update () {
		if(m_SwitchOnDireEffect) {
			// If no DireEffects instance exists, the state counts as disabled and nothing spawns.
			bool validState = DeepSingleton<DireEffects>.Instantiated ? DeepSingleton<DireEffects>.Instance.GetComponent<GlitchSymbolsEffect>().IsEnabled() : false;
			if(!validState)
				return;
		}

		if(m_Type == SpawnType.SpawnDataLocations) {
			UpdateSpawnLocations();
		} else {
			UpdateSpawnRectangle();
		}
	}

	void UpdateSpawnRectangle () {
		m_RectTime += Time.deltaTime;
		// With m_RectSpawnTime at zero, a symbol is tried on every frame with a positive delta
		// time.
		if (m_RectTime > m_RectSpawnTime) {
			m_RectTime = 0;
			Spawn(m_RectLiveTime, (Vector2)transform.position + Helpers.RandomInRectangle(m_Rectangle) - m_Rectangle * 0.5f);
		}
	}
	
	void UpdateSpawnLocations () {
		foreach (var spawn in m_SpawnData) {
			spawn.m_Time -= Time.deltaTime;
			// After each spawn the offset's timer restarts with a random wait from
			// m_DataSpawnTime, and the symbol's lifetime is drawn from m_DataLiveTime.
			if (spawn.m_Time < 0) {
				spawn.m_Time = Dice.Random(m_DataSpawnTime);
				Spawn(Dice.Random(m_DataLiveTime), (Vector2)transform.position + spawn.m_Offset);
			}
		}
	}

	void Spawn (float a_LiveTime, Vector2 a_Position) {
		GlitchSymbol[] currentGlitches = FindObjectsOfType<GlitchSymbol>();
		float closestDist = currentGlitches.Length == 0 ? float.MaxValue : currentGlitches.Min((s) => Vector2.Distance(a_Position, s.transform.position));

		// With a radius of 0.12, a new symbol needs more than 0.24 units of clearance from every
		// existing symbol. If none exist, the distance is float.MaxValue and the spawn always goes
		// ahead.
		if (closestDist > m_GlitchRadius * 2) {
			var g = Instantiate(m_SymbolPrefab, a_Position, transform.rotation);
			int layer = transform.parent ? transform.parent.gameObject.layer : gameObject.layer;
			g.Set(m_SortingLayer, layer, a_LiveTime);
		}
	}

	void OnDrawGizmosSelected () {
		Gizmos.color = Color.red;
		foreach (var spawn in m_SpawnData) {
			Gizmos.DrawWireSphere((Vector2)transform.position + spawn.m_Offset, 0.2f);
		}

		Gizmos.DrawWireCube(transform.position, m_Rectangle);
	}
}

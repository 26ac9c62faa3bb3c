/*
 * Serializable pairing of a PointerIcon with a PointerGraphic prefab.
 */
using System;
using UnityEngine;

[Serializable]
public class PointerIconPair {
	public PointerIcon m_Icon;
	public PointerGraphic m_GraphicPrefab;
}

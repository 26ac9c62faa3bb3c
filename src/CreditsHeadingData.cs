/*
 * Serializable entry that pairs a credits heading type with its prefab and the space above it.
 */
using UnityEngine;
using System;

[Serializable]
public class CreditsHeadingData
{
	public CreditsHeadingType m_Type;
	public GameObject m_Prefab;
	public float m_SpaceAboveHeading = 1;
}

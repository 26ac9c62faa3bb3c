/*
 * Serializable data holders for the inspector. RoofChoice pairs an integer width with a prefab
 * transform, and Connector groups Placement prefabs by position with a 2D offset that defaults to
 * zero.
 */
using System;
using UnityEngine;

[Serializable]
public class RoofChoice
{
    public int m_Width;
    public Transform m_Prefab;
}

[Serializable]
public class Connector
{
    public ConnectorType m_Type;
    public Placement m_TopPrefab;
    public Placement m_TopBlockedPrefab;
    public Placement m_TopFinalPrefab;
    public Placement m_MiddlePrefab;
    public Placement m_BottomPrefab;
    public Placement m_BottomBlockedPrefab;
    public Placement m_BottomFinalPrefab;
    public Placement m_BridgePrefab;
    public Vector2 m_Offset = Vector2.zero;
}

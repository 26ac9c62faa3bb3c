/*
 * Holds inspector-set values shared by the kraken fight and pull behaviours: umbrella animation
 * values, the tether rope and its two end transforms, movement factors, pull, drift and retract
 * speeds, and rope length limits.
 */
using UnityEngine;

public class KrakenFightSettings : MonoBehaviour
{
	public bool m_Helmet = false;
	public bool m_LockFacing = false;

	public int m_UmbrellaFactorDefault = 0;
	public int m_UmbrellaFactorFloat = 0;
	public int m_UmbrellaFactorDefend = 0;

	public SoundProperties m_PullSound = null;
	public float m_MoveFactorUp = 0f;
	public float m_MoveFactorDown = 0f;
	public Vector2 m_MoveSpeed = Vector2.zero;

	/// <summary>
	/// Picks 0.3 in multiplayer and 1.0 otherwise with the default values, so a single player reels
	/// in faster.
	/// </summary>
	public float PullSpeed { get { return DeepSingleton<GameState>.Instance.CoopType == CoopType.Multiplayer ? m_CoopPullSpeed : m_SingleplayerPullSpeed; } }

	public PhysicsRope m_Teather = null;
	public Transform m_TeatherStart = null;
	public Transform m_TeatherEnd = null;
	public Vector2 m_TeatherOffset = Vector2.zero;

	public float m_DriftSpeed = 0.4f;
	public float m_RetractSpeed = 0.8f;
	public float m_PullDistance = 0.4f;

	public float m_CoopPullSpeed = 0.3f;
	public float m_SingleplayerPullSpeed = 1.0f;
	/// <summary>
	/// x is the shortest and y the longest rope length that the pull behaviour clamps to.
	/// </summary>
	public Vector2 m_RopeDistances = Vector2.zero;
}

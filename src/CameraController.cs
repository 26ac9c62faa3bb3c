/*
 * Moves this object, which is the camera rig, each frame toward a target and keeps a second
 * "micro" camera and an optional background in step. UpdatePosition picks the target from a focus
 * transform, or else from the average of the followed characters plus offsets. It eases position
 * and facing with SmoothDamp, or jumps straight there when snapping, clamps to optional bounds,
 * and then adds shake and sway. Start snaps once, and Update eases every frame after that. The
 * remaining methods convert points between screen, viewport, world and micro-camera spaces.
 * RotateToCamera turns input directions into the rotated view when neither pause nor micro mode is
 * active.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraController : MonoSingleton<CameraController>
{
	/// <summary>
	/// Added to the averaged character target, but only when no FocusOverride is set.
	/// </summary>
	[HideInInspector] public Vector2 CharacterTargetOffset = Vector2.zero;

	public Material PostMaterial;
	[HideInInspector] public Vector2 Shake = Vector2.zero;
	[HideInInspector] public Vector2 Sway = Vector2.zero;
	/// <summary>
	/// When set, this transform's position and facing replace the character average and
	/// CharacterTargetOffset.
	/// </summary>
	[HideInInspector] public Transform FocusOverride;
	[HideInInspector] public bool IsConstrained;
	[HideInInspector] public float OffsetAngle;

	/// <summary>
	/// Scales the averaged character position per axis, so an average of (10, 4) with (0.5, 0.5)
	/// targets (5, 2).
	/// </summary>
	[SerializeField] private Vector2 m_CharacterTargetScale = new Vector2(0.5f, 0.5f);
	[SerializeField] private GameObject m_Background;
	[SerializeField] private float m_SmoothTime = 0.2f;
	[SerializeField] private Camera m_MainCamera;
	[SerializeField] private Camera m_MicroCamera;
	[SerializeField] private Camera m_PauseCamera;
	[SerializeField] private MicroBackgroundEffect m_MicroBackgroundEffect;
	[SerializeField] private PauseBackgroundEffect m_PauseBackgroundEffect;
	[SerializeField] private GameObject m_CameraInterface;
	[SerializeField] private Vector2 m_UiSafeZone = Vector2.zero;

	public MicroBackgroundEffect MicroBackgroundEffect { get { return m_MicroBackgroundEffect; } }
	public GameObject CameraInterface { get { return m_CameraInterface; } }
	/// <summary>
	/// Half-extents of the main orthographic view: orthographicSize is half the height, so size 5
	/// at aspect 16/9 gives about (8.89, 5).
	/// </summary>
	public Vector2 ViewSize { get { return new Vector2(m_MainCamera.orthographicSize * m_MainCamera.aspect, m_MainCamera.orthographicSize); } }

	private Vector2 m_OffsetTarget = Vector2.zero;

	/// <summary>
	/// Smoothed camera offset without shake or sway; the background follows this value directly.
	/// </summary>
	private Vector3 m_OffsetCurrent = Vector3.zero;
	private Vector3 m_OffsetVelocity = Vector3.zero;
	/// <summary>
	/// Only z is set, to -1 in Start, so the rig sits in front of the z = 0 plane the target lies
	/// on.
	/// </summary>
	private Vector3 m_OffsetZ = Vector3.zero;
	
	/// <summary>
	/// Facing is smoothed as a direction vector and converted to an angle only when applied.
	/// </summary>
	private Vector3 m_AngleCurrent = Vector3.zero;
	private Vector3 m_AngleVelocity = Vector3.zero;

	private List<Character> m_CachedCharacters = new List<Character>();
	private Rect m_Constraints = new Rect();

	private void Start()
	{
		m_MicroCamera.gameObject.SetActive(true);
		m_PauseCamera.gameObject.SetActive(true);

		// remove any shake from the last time period
		Shake = Vector2.zero;

		// Must be set before the first UpdatePosition, because that call writes transform.position
		// from this offset.
		m_OffsetZ.z = -1.0f;

		PostMaterial.EnableKeyword("POST_DEFAULT");
		// Snaps so the first frame starts on target instead of easing in from the origin.
		UpdatePosition(true);
	}

	private void Update()
	{
		UpdatePosition();
	}

	public void RunPauseBackgroundEffect(bool a_Show)
	{
		m_PauseBackgroundEffect.RunBlur(a_Show);
	}

	public void FollowCharacters(List<Character> a_Characters)
	{
		// Keeps a reference to the caller's list rather than a copy, so later edits to that list
		// change who is followed.
		m_CachedCharacters = a_Characters;
	}

	public void UpdatePosition(bool a_Snap = false)
	{
		Vector2 _TargetPosition = Vector2.zero;
		// Default facing; each followed character then subtracts its right vector scaled by its
		// Facing cast to int.
		Vector2 _TargetAngle = -Vector2.right;

		if (FocusOverride)
		{
			_TargetPosition = FocusOverride.transform.position;
			_TargetAngle = -FocusOverride.transform.right;
		}
		else
		{
			if (m_CachedCharacters != null && m_CachedCharacters.Count > 0)
			{
				m_CachedCharacters.ForEach((c) =>
				{
					_TargetPosition += (Vector2)c.transform.position;
					_TargetAngle -= (Vector2)c.transform.right*(int)c.Facing;
				});

				// Divides by the count, so the sum becomes an average before the scale is applied;
				// the Count > 0 check guards this division.
				_TargetPosition = Vector2.Scale(_TargetPosition / m_CachedCharacters.Count, m_CharacterTargetScale);
			}

			_TargetPosition += CharacterTargetOffset;
		}

		_TargetPosition += m_OffsetTarget;

		if (a_Snap)
		{
			// Snapping writes the target directly and clears the velocities, so the next
			// SmoothDamp starts from rest instead of carrying old momentum.
			m_OffsetCurrent = _TargetPosition;
			m_AngleCurrent = _TargetAngle;

			m_OffsetVelocity = Vector3.zero;
			m_AngleVelocity = Vector3.zero;
		}
		else
		{
			m_OffsetCurrent = Vector3.SmoothDamp(m_OffsetCurrent, _TargetPosition, ref m_OffsetVelocity, m_SmoothTime);
			m_AngleCurrent = Vector3.SmoothDamp(m_AngleCurrent, _TargetAngle, ref m_AngleVelocity, m_SmoothTime);
		}

		// Clamping happens after smoothing and before shake and sway are added, so shake can still
		// push the view past the bounds.
		if (IsConstrained)
		{
			m_OffsetCurrent.x = Mathf.Clamp(m_OffsetCurrent.x, m_Constraints.xMin, m_Constraints.xMax);
			m_OffsetCurrent.y = Mathf.Clamp(m_OffsetCurrent.y, m_Constraints.yMin, m_Constraints.yMax);
		}

		transform.position = m_OffsetZ + m_OffsetCurrent + (Vector3)(Shake + Sway);
		transform.SetAngle(m_AngleCurrent.GetAngle() + OffsetAngle);

		// The micro camera gets only the shake offset and keeps its own z, so micro-space content
		// shakes along with the level.
		m_MicroCamera.transform.position = new Vector3(Shake.x, Shake.y, m_MicroCamera.transform.position.z);

		if (m_Background)
		{
			m_Background.transform.position = m_OffsetCurrent;
		}
	}

	public void SetConstraints(Rect a_Constraints, bool a_SetConstrained = true)
	{
		// Also used to switch constraints off, since a_SetConstrained can be false while the rect
		// is still stored.
		IsConstrained = a_SetConstrained;
		m_Constraints = a_Constraints;
	}

	/// <summary>
	/// Clamps a point to the visible area by converting it to viewport 0..1 coordinates, clamping
	/// each axis to [safe, 1 - safe], and converting back. a_Level selects the main camera;
	/// otherwise the micro camera is used. For example, a safe zone of (0.05, 0.1) keeps x within
	/// 0.05..0.95 and y within 0.1..0.9.
	/// </summary>
	public Vector2 ClampToScreen(Vector2 a_Point, bool a_Level, bool a_SafeZone = false)
	{
		Vector2 _ViewPosition = a_Level ? WorldToView(a_Point) : MicroToView(a_Point);

		Vector2 _Safe = a_SafeZone ? m_UiSafeZone : Vector2.zero;
		_ViewPosition.x = Mathf.Clamp(_ViewPosition.x, _Safe.x, 1.0f - _Safe.x);
		_ViewPosition.y = Mathf.Clamp(_ViewPosition.y, _Safe.y, 1.0f - _Safe.y);

		return a_Level ? ViewToWorld(_ViewPosition) : ViewToMicro(_ViewPosition);
	}

	public Vector2 ScreenToWorld(Vector2 a_ScreenPosition)
	{
		return m_MainCamera.ScreenToWorldPoint(a_ScreenPosition);
	}

	public Vector2 ScreenToView(Vector2 a_ScreenPosition)
	{
		return m_MainCamera.ScreenToViewportPoint(a_ScreenPosition);
	}

	public Vector2 WorldToScreen(Vector3 a_WorldPosition)
	{
		return m_MainCamera.WorldToScreenPoint(a_WorldPosition);
	}

	public Vector2 WorldToView(Vector3 a_WorldPosition)
	{
		return m_MainCamera.WorldToViewportPoint(a_WorldPosition);
	}

	public Vector2 ViewToWorld(Vector2 a_ViewportPosition)
	{
		return m_MainCamera.ViewportToWorldPoint(a_ViewportPosition);
	}

	public Vector2 MicroToView(Vector3 a_MicroPosition)
	{
		return m_MicroCamera.WorldToViewportPoint(a_MicroPosition);
	}

	public Vector2 ViewToMicro(Vector2 a_ViewportPosition)
	{
		return m_MicroCamera.ViewportToWorldPoint(a_ViewportPosition);
	}

	public Vector2 WorldToLocal(Vector2 a_WorldPosition)
	{
		return m_MainCamera.transform.InverseTransformPoint(a_WorldPosition);
	}

	public Vector2 LocalToWorld(Vector2 a_LocalPosition)
	{
		return m_MainCamera.transform.TransformPoint(a_LocalPosition);
	}

	public Vector2 LevelToMicro(Vector2 a_LevelPosition)
	{
		// Passes the point through the main camera's local space into the micro camera's, so it
		// keeps the same place relative to each camera.
		return m_MicroCamera.transform.TransformPoint(m_MainCamera.transform.InverseTransformPoint(a_LevelPosition));
	}

	public Vector2 MicroToLevel(Vector2 a_MicroPosition)
	{
		return m_MainCamera.transform.TransformPoint(m_MicroCamera.transform.InverseTransformPoint(a_MicroPosition));
	}

	/// <summary>
	/// Leaves the direction unchanged while GameTime is paused or while any Albert character has an
	/// active, enabled MicroBehaviour. Otherwise it rotates the direction by the main camera's
	/// transform so input matches the rotated view.
	/// </summary>
	public Vector2 RotateToCamera(Vector2 a_WorldDirection)
	{
		bool _IsMicro = false;
		if ((DeepSingleton<GameTime>.Instantiated && DeepSingleton<GameTime>.Instance.IsPaused) || (MonoSingleton<Level>.Instance && MonoSingleton<Level>.Instance.GetCharacters(Identity.Albert).Exists((Character c) => { MicroBehaviour _Micro = c.GetComponent<MicroBehaviour>(); return _Micro != null && _Micro.isActiveAndEnabled; })))
		{
			_IsMicro = true;
		}

		if (_IsMicro)
		{
			return a_WorldDirection;
		}

		return m_MainCamera.transform.TransformDirection(a_WorldDirection);
	}
}

using UnityEngine;

/// <summary>
/// Gentle rocking of the ship view: the camera is offset along two slow sine waves whose sizes
/// are m_Scale.x and m_Scale.y (m_Scale.z is unused). ShipMotion tweens m_Scale as the ship's
/// motion changes.
/// </summary>
public class Sway : MonoBehaviour
{
	public Vector3 m_Scale = Vector3.one;
	[Tooltip("Seconds one full swing takes on x and on y.")]
	public Vector2 m_Period = new Vector2(7f, 5f);

	private float m_Time = 0f;

	private void Update()
	{
		m_Time += GameTime.delta;
		Vector2 offset = new Vector2(Wave(m_Period.x) * m_Scale.x, Wave(m_Period.y) * m_Scale.y);
		if (MonoSingleton<CameraController>.Instantiated)
		{
			MonoSingleton<CameraController>.Instance.Sway = offset;
		}
	}

	private float Wave(float a_Period)
	{
		if (a_Period <= 0f)
		{
			return 0f;
		}
		return Mathf.Sin(m_Time * 2f * Mathf.PI / a_Period);
	}

	private void OnDisable()
	{
		if (MonoSingleton<CameraController>.Instantiated)
		{
			MonoSingleton<CameraController>.Instance.Sway = Vector2.zero;
		}
	}
}

using UnityEngine;

/// <summary>
/// Sits on a camera that renders a region larger than the view so objects just off screen are
/// not culled. OrthographicSize is the view size; the camera itself renders that size times
/// m_Increase.
/// </summary>
public class CameraIncreaseCullingRegion : MonoBehaviour
{
	[Tooltip("Rendered region relative to the view.")]
	public float m_Increase = 1f;

	private Camera m_Camera = null;
	private float m_OrthographicSize = -1f;

	/// <summary>
	/// Orthographic size of the view. Setting it resizes the rendered region with it.
	/// </summary>
	public float OrthographicSize
	{
		get
		{
			Setup();
			return m_OrthographicSize;
		}
		set
		{
			Setup();
			m_OrthographicSize = value;
			if (m_Camera)
			{
				m_Camera.orthographicSize = m_OrthographicSize * m_Increase;
			}
		}
	}

	private void Awake()
	{
		Setup();
	}

	/// <summary>
	/// The view size starts as the camera's own size less the increase.
	/// </summary>
	private void Setup()
	{
		if (m_OrthographicSize >= 0f)
		{
			return;
		}
		m_Camera = GetComponent<Camera>();
		float increase = m_Increase > 0f ? m_Increase : 1f;
		m_OrthographicSize = m_Camera ? m_Camera.orthographicSize / increase : 5f;
	}
}

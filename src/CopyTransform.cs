using UnityEngine;

/// <summary>
/// Keeps this object on m_Target each frame after animation: its position plus m_Offset, and
/// optionally its rotation and scale. Disable it to let the object go its own way.
/// </summary>
public class CopyTransform : MonoBehaviour
{
	public Transform m_Target;
	public bool m_CopyPosition = true;
	public bool m_CopyRotation = true;
	public bool m_CopyScale = false;
	public Vector3 m_Offset = Vector3.zero;

	private void LateUpdate()
	{
		if (!m_Target)
		{
			return;
		}
		if (m_CopyPosition)
		{
			transform.position = m_Target.position + m_Offset;
		}
		if (m_CopyRotation)
		{
			transform.rotation = m_Target.rotation;
		}
		if (m_CopyScale)
		{
			transform.localScale = m_Target.localScale;
		}
	}
}

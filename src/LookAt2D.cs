using UnityEngine;

/// <summary>
/// Turns this object about z so its right side (local x) points at m_Transform, or along
/// m_Direction while there is no transform. Turns at up to m_Speed degrees a second; zero turns
/// at once.
/// </summary>
public class LookAt2D : MonoBehaviour
{
	public Transform m_Transform;
	public Vector2 m_Direction = Vector2.right;
	[Tooltip("Degrees added to the look angle, for art that faces another way.")]
	public float m_AngleOffset = 0f;
	[Tooltip("Degrees per second; 0 snaps.")]
	public float m_Speed = 0f;

	private void LateUpdate()
	{
		Vector2 direction = m_Transform ? (Vector2)(m_Transform.position - transform.position) : m_Direction;
		if (direction.magnitude <= Mathf.Epsilon)
		{
			return;
		}

		float target = (float)System.Math.Atan2(direction.y, direction.x) * Mathf.Rad2Deg + m_AngleOffset;
		Vector3 euler = transform.eulerAngles;
		float angle = target;
		if (m_Speed > 0f)
		{
			float delta = Mathf.DeltaAngle(euler.z, target);
			float step = m_Speed * Time.deltaTime;
			angle = euler.z + Mathf.Clamp(delta, -step, step);
		}
		transform.eulerAngles = new Vector3(euler.x, euler.y, angle);
	}
}

/*
 * LandingMars sends its land event when a VehicleLanding enters its trigger. Mars spawns the
 * planet prefab under m_MarsTransform. Each frame it either slides the planet sideways to follow
 * m_CopyHorizontal or, once the planet's top fails the screen check, clamps m_CopyHorizontal's x
 * into a cone that widens with height above the planet.
 */
using UnityEngine;
using UnityEngine.Events;

public class LandingMars : MonoBehaviour
{
	public string m_SendLandEvent = "Land";
	public string m_SendCrashEvent = "Crash";

	private void OnTriggerEnter2D(Collider2D collider)
	{
		VehicleLanding vehicleLanding = collider.GetComponent<VehicleLanding>();
		if (vehicleLanding != null)
		{
			Rigidbody2D rb = collider.GetComponent<Rigidbody2D>();

			Debug.Log(rb.velocity);
			Events.Send(this, m_SendLandEvent, this);
		}
	}
}

public class Mars : MonoBehaviour
{
	public Transform m_CopyHorizontal = null;
	public GameObject m_MarsPrefab = null;
	public Transform m_MarsTransform = null;
	[SerializeField] private Vector2 m_Sides = Vector2.one;
	[SerializeField] private float m_LandingWidth = 0.0f;
	[SerializeField] private float m_MarsHeight = 0.0f;

	private GameObject m_Mars = null;

	private void Start()
	{
		m_Mars = Instantiate(m_MarsPrefab, m_MarsTransform.transform.position, Quaternion.identity);
		m_Mars.transform.parent = m_MarsTransform;
	}

	private void Update()
	{
		Vector3 marsPosition = m_Mars.transform.position;
		// The tested point is m_MarsHeight above the planet. While its screen y is below
		// ViewSize.y the planet follows; otherwise the follower is held inside the bounds.
		if (CameraController.Instance.WorldToScreen(marsPosition + Vector3.up * m_MarsHeight).y < CameraController.Instance.ViewSize.y)
		{
			marsPosition.x = m_CopyHorizontal.position.x;

			m_Mars.transform.position = marsPosition;
		}
		else
		{
			Vector2 boundsHorizontal = GetBoundsAtHeight(m_CopyHorizontal.position.y - m_Mars.transform.position.y);
			Vector3 horizontalPosition = m_CopyHorizontal.position;
			if (horizontalPosition.x < boundsHorizontal.x)
			{
				horizontalPosition.x = boundsHorizontal.x;
			}
			else if (horizontalPosition.x > boundsHorizontal.y)
			{
				horizontalPosition.x = boundsHorizontal.y;
			}

			m_CopyHorizontal.position = horizontalPosition;
		}
	}

	private void OnDrawGizmosSelected()
	{
		Transform marsTransform = m_Mars == null ? m_MarsTransform : m_Mars.transform;

		Gizmos.color = Color.cyan;

		Vector2 rightPos = new Vector2(GetBoundsAtHeight(0.0f).y, marsTransform.position.y);
		Gizmos.DrawLine(rightPos, rightPos + m_Sides.normalized * 10.0f);

		Vector2 leftPos = new Vector2(GetBoundsAtHeight(0.0f).x, marsTransform.position.y);
		Gizmos.DrawLine(leftPos, leftPos + Vector2.Scale(m_Sides.normalized * 10.0f, new Vector2(-1, 1)));
	}

	/// <summary>
	/// Each side is half the landing width plus height times m_Sides.x/m_Sides.y. With planet x 0,
	/// width 4, sides (1,2) and height 6 the bounds are (-5, 5). m_Sides.y must be non-zero.
	/// </summary>
	private Vector2 GetBoundsAtHeight(float height)
	{
		Vector2 bounds = Vector2.zero;

		Transform marsTransform = m_Mars == null ? m_MarsTransform : m_Mars.transform;

		float additional = height * (m_Sides.x / m_Sides.y);
		bounds.x = marsTransform.position.x - m_LandingWidth * 0.5f - additional;
		bounds.y = marsTransform.position.x + m_LandingWidth * 0.5f + additional;

		return bounds;
	}
}

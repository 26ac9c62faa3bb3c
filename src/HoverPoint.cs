/*
 * Tests whether a world point falls inside a rectangle centred on this transform, measured in its
 * local space, and draws that rectangle as an editor gizmo.
 */
using UnityEngine;

public class HoverPoint : MonoBehaviour
{
    [HideInInspector]
	public Useable m_Useable;

    [SerializeField]
    private Vector2 m_Size = new Vector2(0.5f, 0.5f);

	private void Start()
	{
		if (this.m_Useable == null)
		{
			Debug.LogWarning("Useable should be set in selection point.", base.gameObject);
		}
	}

	public bool OverlapPoint(Vector2 a_Point)
	{
		Vector2 localPoint = base.transform.InverseTransformPoint(a_Point);
		// The edges are exclusive: with the default size of 0.5, a local x of exactly 0.25 counts
		// as outside.
		if (localPoint.x > -this.m_Size.x * 0.5f && localPoint.x < this.m_Size.x * 0.5f && localPoint.y > -this.m_Size.y * 0.5f && localPoint.y < this.m_Size.y * 0.5f)
		{
			return true;
		}
		return false;
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.gray;
		Gizmos.matrix = base.transform.localToWorldMatrix;
		Gizmos.DrawWireCube(Vector2.zero, this.m_Size);
	}
}

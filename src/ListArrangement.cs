/*
 * Lays children out in list order along m_Direction. Each child is advanced by its BoxCollider2D
 * length on that axis plus m_Distance, and children without a collider take no length.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class ListArrangement : Arrangement {
	public Axis m_Direction = Axis.XPositive;
	public float m_Distance = 0;
	public bool m_Centre = false;

	public override void Arrange (bool a_Snap = false) {
		List<float> size = new List<float>();

		for (int i = 0; i < m_Children.Count; i++) {
			var c = m_Children[i].GetComponent<BoxCollider2D>();
			if (c) {
				size.Add(m_Direction.ToVector2Int().x == 0 ? c.size.y : c.size.x);
			} else {
				size.Add(0);
			}
		}

		float length = size.Sum() + (m_Children.Count - 1) * m_Distance;
		Vector2 dir = m_Direction.ToVector2();
		// When centring, placement starts at minus half the total length. Sizes 1 and 2 with a
		// distance of 0.5 give a length of 3.5, so the children sit at -1.75 and -0.25.
		Vector2 position = m_Centre ? -(dir * length * 0.5f) : Vector2.zero;

		for (int i = 0; i < m_Children.Count; i++) {
			SetPosition(i, position, a_Snap);

			position += dir * (m_Distance + size[i]);
		}
	}

	void OnDrawGizmosSelected () {
		Gizmos.color = Color.blue;
		Gizmos.DrawSphere(transform.position + m_Direction.ToVector3() * m_Distance, 0.05f);
	}
}

/*
 * Pushes every Rigidbody2D under this object back toward a rectangle offset from this object's
 * position. Each frame it applies an impulse proportional to how far a body is outside the
 * rectangle on each axis.
 */
using UnityEngine;

public class SoftBounds : MonoBehaviour {
	public Rect m_Bounds;
	public float m_Strength = 1f;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		Vector2 min = (Vector2)transform.position + new Vector2(m_Bounds.xMin, m_Bounds.yMin);
		Vector2 max = (Vector2)transform.position + new Vector2(m_Bounds.xMax, m_Bounds.yMax);
		
		Rigidbody2D[] rbs = GetComponentsInChildren<Rigidbody2D>();
		foreach(Rigidbody2D p in rbs) {
			Vector2 impulse = Vector2.zero;
			// The impulse per axis is the distance back to the nearest edge: with y bounds -1 to
			// 1, a body at y 3 gets impulse.y of -2 times m_Strength. Bodies inside get zero.
			if (p.position.y < min.y) {
				impulse.y = min.y - p.position.y;
			}
			if (p.position.y > max.y) {
				impulse.y = max.y - p.position.y;
			}
			if (p.position.x < min.x) {
				impulse.x = min.x - p.position.x;
			}
			if (p.position.x > max.x) {
				impulse.x = max.x - p.position.x;
			}
			
			// Applied every Update, so the total push depends on frame rate.
			p.AddForce(impulse * m_Strength, ForceMode2D.Impulse);
		}
	}
	
	void OnDrawGizmosSelected() {
		Gizmos.color = Color.red;
		Gizmos.DrawWireCube(transform.position + (Vector3)m_Bounds.center, m_Bounds.size);
	}
}

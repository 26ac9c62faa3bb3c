/*
 * Tests whether a point lies inside this object's 2D collider and, when asked to register the hit,
 * raises OnHit with the attacker for subscribers.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class Hitbox : MonoBehaviour {
	public event System.Action<Hitbox, GameObject> OnHit;
	
	public bool IsHit(Vector2 a_Position, GameObject a_Attacker, bool a_RegisterHit = false) {
		
		bool isHit = GetComponent<Collider2D>().OverlapPoint(a_Position);

		if (isHit && OnHit != null && a_RegisterHit) {
			OnHit(this, a_Attacker);
		}

		return isHit;
	}
}

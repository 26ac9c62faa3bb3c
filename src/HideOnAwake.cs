/*
 * Turns its GameObject off on Awake, and marks its position with a small red cross gizmo in the
 * Scene view.
 */
using UnityEngine;

public class HideOnAwake : MonoBehaviour  {
	
	void Awake()
	{
        gameObject.SetActive(false);
	}

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        // Crosses the Vector3.one diagonal in the XY plane; both arms reach 0.06 units each way.
        Vector3 otherDir = new Vector3(1f, -1f, 0);

        Gizmos.DrawLine(transform.position - Vector3.one * 0.06f, transform.position + Vector3.one * 0.06f);
        Gizmos.DrawLine(transform.position - otherDir * 0.06f, transform.position + otherDir * 0.06f);
    }
}

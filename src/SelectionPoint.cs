/*
 * Warns at Start if no Useable has been assigned. In the editor it draws a small magenta cube at
 * its position with a line to its parent.
 */
using UnityEngine;

public class SelectionPoint : MonoBehaviour {

	[Tooltip("Relocate to section unless true.")]
	public bool m_LocalPosition = false;
	[HideInInspector]
	public Useable m_Useable;

	private void Start() {
		if (m_Useable == null) {
			Debug.LogWarning("Useable should be set in selection point.", gameObject);
		}
	}

	private void OnDrawGizmos() {
		Gizmos.color = Color.magenta;
		Gizmos.DrawCube(transform.position,Vector3.one*0.05f);
		Gizmos.DrawLine(transform.position, transform.parent.transform.position);
	}
}

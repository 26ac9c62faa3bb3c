/*
 * Draws a wire sphere of radius 2 at the camera controller's position, green while
 * Helpers.IsMicroOpen is true and red otherwise.
 */
using UnityEngine;

public class DebugTestInMicro : MonoBehaviour
{
	void OnDrawGizmos()
	{
		Gizmos.color = Helpers.IsMicroOpen() ? Color.green : Color.red;

		Gizmos.DrawWireSphere(CameraController.Instance.transform.position, 2);
	}
}

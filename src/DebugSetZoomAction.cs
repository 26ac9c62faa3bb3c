/*
 * Once the first frame has ended, divides the culling region's orthographic size by m_Zoom.
 */
using System.Collections;
using UnityEngine;

public class DebugSetZoomAction : MonoBehaviour 
{
	public float m_Zoom = 1f;
	
	void Start()
	{
		StartCoroutine(WaitFrame());
	}

	IEnumerator WaitFrame()
	{
		yield return new WaitForEndOfFrame();
		CameraIncreaseCullingRegion icr = MonoSingleton<CameraController>.Instance.GetComponentInChildren<CameraIncreaseCullingRegion>(true);
		// With m_Zoom 2, a size of 5 becomes 2.5, which zooms in.
		icr.OrthographicSize = icr.OrthographicSize / m_Zoom;
	}
}

/*
 * Shows or hides the direct children of the camera interface: all of them, or only those whose
 * names contain m_FilterBy.
 */
using UnityEngine;

public class ShowInterfaceAction : SingleAction
{
	public bool m_SetToState;

	public string m_FilterBy = string.Empty;

	public override void OnAction()
	{
		Transform cameraInterface = MonoSingleton<CameraController>.Instance.CameraInterface.transform;
		for (int i = 0; i < cameraInterface.childCount; i++)
		{
			GameObject child = cameraInterface.GetChild(i).gameObject;
			// An empty filter matches every child, and the name match is case-sensitive.
			if (m_FilterBy == string.Empty || child.name.Contains(m_FilterBy))
			{
				child.SetActiveT(m_SetToState);
			}
		}
	}
}

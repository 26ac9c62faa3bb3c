using UnityEngine;

public class ShowInterfaceAction : SingleAction
{
	public bool m_SetToState;

	public string m_FilterBy = string.Empty;

	public override void OnAction()
	{
		Transform transform = MonoSingleton<CameraController>.Instance.CameraInterface.transform;
		for (int i = 0; i < transform.childCount; i++)
		{
			GameObject gameObject = transform.GetChild(i).gameObject;
			// An empty filter affects every direct child of the camera interface; nested children
			// are not visited.
			if (m_FilterBy == string.Empty || gameObject.name.Contains(m_FilterBy))
			{
				gameObject.SetActiveT(m_SetToState);
			}
		}
	}
}

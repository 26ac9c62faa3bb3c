/*
 * Base view layer that registers with the view manager while enabled. Its active flag fires
 * OnViewActive or OnViewInactive only when the value actually changes. OnUpdate runs each frame
 * only while the layer is initialized and active, and activation calls Initialize first if needed.
 */
using UnityEngine;

public class ViewLayer : MonoBehaviour
{
	private bool m_IsInitialized;
	private bool m_IsViewActive;

	public bool IsViewActive
	{
		get { return m_IsViewActive; }
		set
		{
			if (!m_IsViewActive && value)
			{
				m_IsViewActive = true;
				OnViewActive();
			}
			else if (m_IsViewActive && !value)
			{
				m_IsViewActive = false;
				OnViewInactive();
			}
		}
	}

	private void Update ()
	{
		if (m_IsInitialized && m_IsViewActive)
		{
			OnUpdate ();
		}
	}

	private void OnEnable ()
	{
		DeepSingleton<ViewManager>.Instance.Register (this);
	}

	private void OnDisable ()
	{
		if (DeepSingleton<ViewManager>.Instantiated)
		{
			DeepSingleton<ViewManager>.Instance.Unregister (this);
		}
	}

	public virtual void Initialize ()
	{
		m_IsInitialized = true;
	}

	protected virtual void OnViewActive ()
	{
		if (!m_IsInitialized)
		{
			Initialize();
		}
	}

	protected virtual void OnViewInactive ()
	{
	}

	protected virtual void OnUpdate ()
	{
	}
}

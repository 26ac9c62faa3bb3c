using UnityEngine;

/// <summary>
/// A scene's own single object (the level, the camera): found in the scene when first asked, never
/// created. When two exist the first one found or awoken stays the instance.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T m_Instance;

	/// <summary>
	/// The scene's instance, or null when the scene has none.
	/// </summary>
	public static T Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = FindObjectOfType<T>();
			}
			return m_Instance;
		}
	}

	/// <summary>
	/// True when the scene holds an instance.
	/// </summary>
	public static bool Instantiated
	{
		get { return Instance != null; }
	}

	/// <summary>
	/// Does nothing itself: reaching it through Instance is what finds the singleton.
	/// </summary>
	public void Resolve()
	{
		if (m_Instance == null)
		{
			m_Instance = this as T;
		}
	}

	/// <summary>
	/// Registers this object unless another live one already is the instance; a duplicate is only
	/// reported, since it belongs to its scene.
	/// </summary>
	protected virtual void Awake()
	{
		if (m_Instance == null)
		{
			m_Instance = this as T;
		}
		else if (m_Instance != this)
		{
			Debug.LogWarning("A second " + typeof(T).Name + " awoke; " + m_Instance.name + " stays the instance.", gameObject);
		}
	}

	protected virtual void OnEnable()
	{
		if (m_Instance == null)
		{
			m_Instance = this as T;
		}
	}
}

using UnityEngine;

/// <summary>
/// A manager that lives for the whole run: found in the scene or made on first use, and kept
/// across scene loads. A second one that awakes destroys itself.
/// </summary>
public class DeepSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T m_Instance;

	/// <summary>
	/// The one instance; when none exists yet it is looked for in the scene, and failing that made
	/// from the prefab "Singletons/T" or on a new GameObject named after T.
	/// </summary>
	public static T Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = FindObjectOfType<T>();
				if (m_Instance == null)
				{
					// A prefab under Singletons/ carries the settings a manager is made with; Instantiate
					// and AddComponent run Awake, which registers the new component as the instance.
					GameObject prefab = Resources.Load<GameObject>("Singletons/" + typeof(T).Name);
					T created = prefab != null ? Instantiate(prefab).GetComponent<T>() : new GameObject(typeof(T).Name).AddComponent<T>();
					if (m_Instance == null)
					{
						m_Instance = created;
					}
				}
			}
			return m_Instance;
		}
	}

	/// <summary>
	/// True when an instance has awoken and still exists; asking never creates one.
	/// </summary>
	public static bool Instantiated
	{
		get { return m_Instance != null; }
	}

	/// <summary>
	/// Does nothing itself: reaching it through Instance is what finds or makes the singleton.
	/// </summary>
	public void Resolve()
	{
		if (m_Instance == null)
		{
			m_Instance = this as T;
		}
	}

	/// <summary>
	/// The first to awake becomes the instance and is kept across scene loads; a later one is a
	/// duplicate and destroys itself (its whole GameObject unless other behaviours share it).
	/// </summary>
	protected virtual void Awake()
	{
		if (m_Instance == null)
		{
			m_Instance = this as T;
		}
		else if (m_Instance != this)
		{
			if (GetComponents<MonoBehaviour>().Length > 1)
			{
				Destroy(this);
			}
			else
			{
				Destroy(gameObject);
			}
			return;
		}

		DontDestroyOnLoad(transform.root.gameObject);
	}

	/// <summary>
	/// Re-registers this object when the instance was lost while it was disabled.
	/// </summary>
	protected virtual void OnEnable()
	{
		if (m_Instance == null)
		{
			m_Instance = this as T;
		}
	}
}

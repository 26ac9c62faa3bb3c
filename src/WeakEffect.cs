/*
 * Spawns one effect prefab under a parent at a local offset and destroys it again on Clear.
 */
using UnityEngine;

[System.Serializable]
public class WeakEffect
{
	public GameObject m_EffectPrefab;
	private GameObject m_EffectInstance;
	public Vector2 m_Location = Vector2.zero;

	public void Spawn(Transform a_Parent)
	{
		// Clearing first keeps at most one live instance; m_Location is in the parent's local
		// space.
		Clear();
		m_EffectInstance = Object.Instantiate(m_EffectPrefab, a_Parent.TransformPoint(m_Location), a_Parent.transform.rotation);
		m_EffectInstance.transform.parent = a_Parent;
	}

	public void Clear()
	{
		if (m_EffectInstance)
		{
			Object.Destroy(m_EffectInstance);
			m_EffectInstance = null;
		}
	}
}

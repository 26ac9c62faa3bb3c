/*
 * Component marking a section hazard by Type. Clear sends the configured event to the target, or
 * to itself when none is set, then destroys its object unless told not to.
 */
using UnityEngine;
using System;

public class ShipEnvironment : MonoBehaviour
{
	public enum Type
	{
		NONE,
		WATER,
		FIRE,
		VACUUM,
		SMOKE,
        ANTIGRAV,
	}

    public ShipEnvironment.Type m_Type;
	public GameObject m_EventTarget;
	public string m_SendOnClear = String.Empty;
	public bool m_DestroyOnClear = true;

	// Public Methods.

	public virtual void Clear()
	{
		Events.Send(gameObject, m_SendOnClear, m_EventTarget ? m_EventTarget : gameObject);
		if (m_DestroyOnClear)
			Destroy(gameObject);
	}
}

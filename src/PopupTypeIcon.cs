/*
 * Serializable record linking an icon to a popup type, identity and co-op filter.
 */
using System;
using UnityEngine;

[Serializable]
public class PopupTypeIcon
{
	public GameObject m_TypeIcon;

	public PopupType m_Type;

	public Identity m_Identity = Identity.All;

	public CoopType m_Coop = CoopType.All;
}

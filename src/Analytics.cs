using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends the game's design events to the analytics service. An event id is its category parts
/// joined with ':' (e.g. "useable:use:Chest"); the value is an optional string.
/// </summary>
public class Analytics : DeepSingleton<Analytics>
{
	/// <summary>
	/// Separates the parts of a design event id.
	/// </summary>
	public const string EventSeparator = ":";
	/// <summary>
	/// Separates the parts of an assembled value; not ':' so a value never reads as more id parts.
	/// </summary>
	public const string ValueSeparator = "|";

	[SerializeField] private bool m_Enabled = true;
	[SerializeField] private bool m_Debug = false;

	/// <summary>
	/// Joins the non-empty parts with ':'.
	/// </summary>
	public static string AssembleEventID(params string[] a_Parts)
	{
		return Join(EventSeparator, a_Parts);
	}

	/// <summary>
	/// Joins the non-empty values with '|', e.g. a snap point and the piece attached to it.
	/// </summary>
	public static string AssembleValue(params string[] a_Parts)
	{
		return Join(ValueSeparator, a_Parts);
	}

	/// <summary>
	/// Hands one design event to the analytics service.
	/// </summary>
	public void SendDesignMessage(string a_EventID, string a_Value = null)
	{
		if (!m_Enabled || string.IsNullOrEmpty(a_EventID))
		{
			return;
		}

		if (m_Debug)
		{
			Debug.Log("Analytics " + a_EventID + " = " + a_Value, gameObject);
		}
		AnalyticsService.SendDesignEvent(a_EventID, a_Value);
	}

	private static string Join(string a_Separator, string[] a_Parts)
	{
		if (a_Parts == null)
		{
			return string.Empty;
		}

		List<string> parts = new List<string>();
		foreach (string part in a_Parts)
		{
			if (!string.IsNullOrEmpty(part))
			{
				parts.Add(part);
			}
		}
		return string.Join(a_Separator, parts.ToArray());
	}
}

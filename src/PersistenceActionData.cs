using System;

/// <summary>
/// A saved flag set by a scene action (a door opened, a hint dismissed), found by its key.
/// </summary>
[Serializable]
public class PersistenceActionData
{
	public string Key = string.Empty;
	public bool Value = false;

	public PersistenceActionData()
	{
	}

	public PersistenceActionData(string a_Key, bool a_Value)
	{
		Key = a_Key;
		Value = a_Value;
	}
}

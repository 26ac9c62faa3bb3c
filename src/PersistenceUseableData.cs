using System;

/// <summary>
/// The persisting resource a useable was supplied with, found by the useable's GameObject name.
/// </summary>
[Serializable]
public class PersistenceUseableData
{
	public string Useable = string.Empty;
	public Resource.Type Supplied = Resource.Type.None;
}

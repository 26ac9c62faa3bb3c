using System;
using UnityEngine;

/// <summary>
/// A character's saved place, facing and carried resource; no resource is Resource.Type.None.
/// </summary>
[Serializable]
public class PersistenceCharacterData
{
	public Identity Identity = Identity.None;
	public Vector3 Position = Vector3.zero;
	public Facing Facing = Facing.Right;
	public Resource.Type Resource = global::Resource.Type.None;

	public PersistenceCharacterData()
	{
	}

	public PersistenceCharacterData(Identity a_Identity)
	{
		Identity = a_Identity;
	}
}

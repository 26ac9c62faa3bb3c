/*
 * Section subclass whose Start and Update only call the base versions.
 */
using UnityEngine;

public class ResourceSection : Section
{
	// Protected Methods.

	protected override void Start()
	{
		base.Start();
	}

	protected override void Update()
	{
		base.Update();
	}
}

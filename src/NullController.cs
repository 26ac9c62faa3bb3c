/*
 * Stands in as a controller that reports no input at all: no buttons, zero direction, position and
 * turning, and a fixed "NULL" label for every token.
 */
using UnityEngine;

[CreateAssetMenu]
public class NullController : IController
{
	[SerializeField] private string m_ConfigurationName = "null";

	public override string ConfigurationName { get { return m_ConfigurationName; } }

	public override bool Primary(Separation a_Separation)
	{
		return false;
	}

	public override bool PrimaryUp(Separation a_Separation)
	{
		return false;
	}

	public override bool PrimaryDown(Separation a_Separation)
	{
		return false;
	}

	public override bool BackDown(Separation a_Separation)
	{
		return false;
	}

	public override bool MenuDown(Separation a_Separation)
	{
		return false;
	}

	public override Vector2 Direction(Separation a_Separation)
	{
		return Vector2.zero;
	}

	public override Vector2 Position()
	{
		return Vector2.zero;
	}

	public override float AngleProgress(float a_HandleAngle, ref Vector2 r_Reference)
	{
		return 0.0f;
	}

	public override string LocalizedFromToken(string a_Token)
	{
		return "NULL";
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Conversions between Axis and vectors. Axis.Invalid maps to a zero vector, and a vector with no
/// single dominant direction maps to Axis.Invalid.
/// </summary>
public static class AxisExtensions
{
	/// <summary>
	/// The four valid axes in the order XPositive, XNegative, YPositive, YNegative. A new list each
	/// time, so callers may change it.
	/// </summary>
	public static List<Axis> All
	{
		get
		{
			return new List<Axis>() { Axis.XPositive, Axis.XNegative, Axis.YPositive, Axis.YNegative };
		}
	}

	/// <summary>
	/// The axis pointing the other way; Invalid stays Invalid.
	/// </summary>
	public static Axis Opposite(this Axis a_Axis)
	{
		switch (a_Axis)
		{
			case Axis.XPositive:
				return Axis.XNegative;
			case Axis.XNegative:
				return Axis.XPositive;
			case Axis.YPositive:
				return Axis.YNegative;
			case Axis.YNegative:
				return Axis.YPositive;
			default:
				return Axis.Invalid;
		}
	}

	/// <summary>
	/// The unit grid step along the axis, e.g. XNegative is (-1, 0).
	/// </summary>
	public static Vector2Int ToVector2Int(this Axis a_Axis)
	{
		switch (a_Axis)
		{
			case Axis.XPositive:
				return new Vector2Int(1, 0);
			case Axis.XNegative:
				return new Vector2Int(-1, 0);
			case Axis.YPositive:
				return new Vector2Int(0, 1);
			case Axis.YNegative:
				return new Vector2Int(0, -1);
			default:
				return Vector2Int.zero;
		}
	}

	public static Vector2 ToVector2(this Axis a_Axis)
	{
		Vector2Int step = a_Axis.ToVector2Int();
		return new Vector2(step.x, step.y);
	}

	public static Vector3 ToVector3(this Axis a_Axis)
	{
		Vector2Int step = a_Axis.ToVector2Int();
		return new Vector3(step.x, step.y, 0f);
	}

	/// <summary>
	/// The axis of the larger component, signed by that component; Invalid for zero or for equal
	/// magnitudes such as (1, 1).
	/// </summary>
	public static Axis ToAxis(this Vector2Int a_Vector)
	{
		return ToAxis(a_Vector.x, a_Vector.y);
	}

	/// <summary>
	/// As the Vector2Int version, ignoring z, so a rotated direction with rounding noise such as
	/// (0.0000001, -1) still gives YNegative.
	/// </summary>
	public static Axis ToAxis(this Vector3 a_Vector)
	{
		return ToAxis(a_Vector.x, a_Vector.y);
	}

	private static Axis ToAxis(float a_X, float a_Y)
	{
		float absX = Mathf.Abs(a_X);
		float absY = Mathf.Abs(a_Y);
		if (absX > absY)
		{
			return a_X > 0f ? Axis.XPositive : Axis.XNegative;
		}
		if (absY > absX)
		{
			return a_Y > 0f ? Axis.YPositive : Axis.YNegative;
		}
		return Axis.Invalid;
	}
}

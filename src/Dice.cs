using UnityEngine;

/// <summary>
/// The random numbers the scripts draw; every method ends with a_Seeded.
/// a_Seeded true (default) draws from UnityEngine.Random, which Storyteller and ShipLayout seed with GameState.RandomSeed so a voyage repeats; false draws from a separate unseeded generator that leaves that sequence untouched.
/// </summary>
public static class Dice
{
	/// <summary>
	/// Generator for unseeded draws; seeded from the clock once per run.
	/// </summary>
	private static System.Random m_Unseeded = new System.Random();

	/// <summary>
	/// A float in [0, 1].
	/// </summary>
	public static float Value(bool a_Seeded = true)
	{
		if (a_Seeded)
		{
			return UnityEngine.Random.value;
		}
		return (float)m_Unseeded.NextDouble();
	}

	/// <summary>
	/// A float in [a_Min, a_Max], both ends included (either order).
	/// </summary>
	public static float Range(float a_Min, float a_Max, bool a_Seeded = true)
	{
		if (a_Seeded)
		{
			return UnityEngine.Random.Range(a_Min, a_Max);
		}
		return a_Min + (a_Max - a_Min) * (float)m_Unseeded.NextDouble();
	}

	/// <summary>
	/// An int in [a_Min, a_Max): the upper bound is excluded, as with Unity's Random.Range, so
	/// Range(0, list.Count) is a valid index. Equal bounds give a_Min; a lower a_Max gives a value in
	/// (a_Max, a_Min], so Range(0, -1) is 0.
	/// </summary>
	public static int Range(int a_Min, int a_Max, bool a_Seeded = true)
	{
		if (a_Seeded)
		{
			return UnityEngine.Random.Range(a_Min, a_Max);
		}
		if (a_Min == a_Max)
		{
			return a_Min;
		}
		if (a_Min < a_Max)
		{
			return (int)(a_Min + (long)(m_Unseeded.NextDouble() * ((long)a_Max - a_Min)));
		}
		return (int)(a_Min - (long)(m_Unseeded.NextDouble() * ((long)a_Min - a_Max)));
	}

	/// <summary>
	/// A float between a_Range.x and a_Range.y, both included.
	/// </summary>
	public static float Random(Vector2 a_Range, bool a_Seeded = true)
	{
		return Range(a_Range.x, a_Range.y, a_Seeded);
	}

	/// <summary>
	/// A vector whose components are each in [0, 1].
	/// </summary>
	public static Vector2 RandomVector(bool a_Seeded = true)
	{
		float x = Value(a_Seeded);
		float y = Value(a_Seeded);
		return new Vector2(x, y);
	}

	/// <summary>
	/// A point inside the circle of radius 1, spread evenly over its area.
	/// </summary>
	public static Vector2 InsideUnitCircle(bool a_Seeded = true)
	{
		if (a_Seeded)
		{
			return UnityEngine.Random.insideUnitCircle;
		}
		float angle = Value(false) * Mathf.PI * 2f;
		float radius = Mathf.Sqrt(Value(false));
		return new Vector2(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius);
	}
}

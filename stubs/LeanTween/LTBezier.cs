// Small working replacement of the tween library (LeanTween fork, global namespace): LTBezier, a cubic Bezier sampled by arc length.
using UnityEngine;

/// <summary>
/// A cubic Bezier from a to d with control points b and c. point(ratio) walks it at even speed:
/// the ratio is a share of the curve's length, measured from samples a_Precision apart in t.
/// </summary>
public class LTBezier
{
    private Vector3 m_A;
    private Vector3 m_B;
    private Vector3 m_C;
    private Vector3 m_D;
    private float[] m_ArcLengths = new float[] { 0f, 0f };
    private float m_Length;

    public LTBezier()
    {
    }

    /// <summary>Sets the curve and measures its length with samples a_Precision apart in t.</summary>
    public void Calculate(Vector3 a, Vector3 b, Vector3 c, Vector3 d, float precision)
    {
        m_A = a;
        m_B = b;
        m_C = c;
        m_D = d;

        if (!(precision > 0f) || precision > 1f)
        {
            precision = 1f;
        }

        int steps = Mathf.Max(1, (int)(1f / precision + 0.0001f));
        m_ArcLengths = new float[steps + 1];
        Vector3 previous = a;
        float length = 0f;
        for (int i = 1; i <= steps; ++i)
        {
            Vector3 current = BezierPoint((float)i / steps);
            length += Distance(previous, current);
            m_ArcLengths[i] = length;
            previous = current;
        }

        m_Length = length;
    }

    /// <summary>The point a_Ratio of the way along the curve by length (0 is a, 1 is d).</summary>
    public Vector3 point(float ratio)
    {
        return BezierPoint(Map(ratio));
    }

    /// <summary>The curve parameter t at which the given share of the length is reached.</summary>
    private float Map(float a_Ratio)
    {
        int steps = m_ArcLengths.Length - 1;
        if (!(m_Length > 0f))
        {
            return a_Ratio;
        }

        // Outside 0..1 the ratio is used as the parameter itself.
        float target = a_Ratio * m_Length;
        if (target <= 0f || target >= m_Length)
        {
            return a_Ratio;
        }

        int index = 1;
        while (index < steps && m_ArcLengths[index] < target)
        {
            ++index;
        }

        float before = m_ArcLengths[index - 1];
        float segment = m_ArcLengths[index] - before;
        float within = segment > 0f ? (target - before) / segment : 0f;
        return (index - 1 + within) / steps;
    }

    private Vector3 BezierPoint(float a_T)
    {
        float u = 1f - a_T;
        float wa = u * u * u;
        float wb = 3f * u * u * a_T;
        float wc = 3f * u * a_T * a_T;
        float wd = a_T * a_T * a_T;
        return new Vector3(
            wa * m_A.x + wb * m_B.x + wc * m_C.x + wd * m_D.x,
            wa * m_A.y + wb * m_B.y + wc * m_C.y + wd * m_D.y,
            wa * m_A.z + wb * m_B.z + wc * m_C.z + wd * m_D.z);
    }

    private static float Distance(Vector3 a_A, Vector3 a_B)
    {
        float x = a_A.x - a_B.x;
        float y = a_A.y - a_B.y;
        float z = a_A.z - a_B.z;
        return (float)System.Math.Sqrt(x * x + y * y + z * z);
    }
}

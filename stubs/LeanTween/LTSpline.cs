// Small working replacement of the tween library (LeanTween fork, global namespace): LTSpline, a Catmull-Rom spline walked by arc length.
using UnityEngine;

/// <summary>
/// A Catmull-Rom spline through pts[1] .. pts[n-2]; the first and last points only shape the
/// ends. point(ratio) walks it at even speed. After changing pts, call update() to measure again.
/// </summary>
public class LTSpline
{
    /// <summary>Samples per section used to measure the length.</summary>
    private const int SamplesPerSection = 20;

    public Vector3[] pts;

    private float[] m_ArcLengths = new float[0];
    private float m_Length;

    public LTSpline(params Vector3[] pts)
    {
        this.pts = pts;
        update();
    }

    /// <summary>Measures the spline again from the current pts.</summary>
    public void update()
    {
        int sections = Sections;
        if (sections <= 0)
        {
            m_ArcLengths = new float[0];
            m_Length = 0f;
            return;
        }

        int samples = sections * SamplesPerSection;
        m_ArcLengths = new float[samples + 1];
        Vector3 previous = Interpolate(0f);
        float length = 0f;
        for (int i = 1; i <= samples; ++i)
        {
            Vector3 current = Interpolate((float)i / samples);
            length += Distance(previous, current);
            m_ArcLengths[i] = length;
            previous = current;
        }

        m_Length = length;
    }

    /// <summary>
    /// The point a_Ratio of the way along the spline by length: 0 is pts[1], 1 is pts[n-2]. The
    /// ratio is clamped to 0..1. With fewer than four points it is the first point, or zero.
    /// </summary>
    public Vector3 point(float ratio)
    {
        if (Sections <= 0)
        {
            return pts != null && pts.Length > 0 ? pts[0] : Vector3.zero;
        }

        float clamped = ratio < 0f ? 0f : (ratio > 1f ? 1f : ratio);
        return Interpolate(Map(clamped));
    }

    private int Sections
    {
        get { return pts == null ? 0 : pts.Length - 3; }
    }

    /// <summary>The spline parameter at which the given share of the length is reached.</summary>
    private float Map(float a_Ratio)
    {
        int samples = m_ArcLengths.Length - 1;
        if (samples <= 0 || !(m_Length > 0f))
        {
            return a_Ratio;
        }

        float target = a_Ratio * m_Length;
        if (target <= 0f)
        {
            return 0f;
        }

        if (target >= m_Length)
        {
            return 1f;
        }

        int low = 1;
        int high = samples;
        while (low < high)
        {
            int middle = (low + high) / 2;
            if (m_ArcLengths[middle] < target)
            {
                low = middle + 1;
            }
            else
            {
                high = middle;
            }
        }

        float before = m_ArcLengths[low - 1];
        float segment = m_ArcLengths[low] - before;
        float within = segment > 0f ? (target - before) / segment : 0f;
        return (low - 1 + within) / samples;
    }

    /// <summary>The Catmull-Rom point at parameter a_T (0..1 over all sections, even in t).</summary>
    private Vector3 Interpolate(float a_T)
    {
        int sections = Sections;
        int section = (int)System.Math.Floor(a_T * sections);
        if (section > sections - 1)
        {
            section = sections - 1;
        }

        if (section < 0)
        {
            section = 0;
        }

        float u = a_T * sections - section;
        Vector3 a = pts[section];
        Vector3 b = pts[section + 1];
        Vector3 c = pts[section + 2];
        Vector3 d = pts[section + 3];
        return new Vector3(CatmullRom(a.x, b.x, c.x, d.x, u), CatmullRom(a.y, b.y, c.y, d.y, u), CatmullRom(a.z, b.z, c.z, d.z, u));
    }

    private static float CatmullRom(float a_A, float a_B, float a_C, float a_D, float a_U)
    {
        float u2 = a_U * a_U;
        float u3 = u2 * a_U;
        return 0.5f * ((-a_A + 3f * a_B - 3f * a_C + a_D) * u3
            + (2f * a_A - 5f * a_B + 4f * a_C - a_D) * u2
            + (-a_A + a_C) * a_U
            + 2f * a_B);
    }

    private static float Distance(Vector3 a_A, Vector3 a_B)
    {
        float x = a_A.x - a_B.x;
        float y = a_A.y - a_B.y;
        float z = a_A.z - a_B.z;
        return (float)System.Math.Sqrt(x * x + y * y + z * z);
    }
}

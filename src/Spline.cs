/*
 * Draws a spline through a LineRenderer. Assigning Points builds, rebuilds or clears the
 * underlying LTSpline. Recalculate samples the curve m_Subdivisions times per segment. Subclasses
 * either assign a new array or write into the array returned by Points and then call Recalculate.
 */
using UnityEngine;

[RequireComponent (typeof (LineRenderer))]
[ExecuteInEditMode]
public class Spline : MonoBehaviour {

    [Range (1,10)]
    public int m_Subdivisions = 4;

    private LTSpline m_Spline;
    private Vector3[] m_Empty = new Vector3[0];

    public Vector3[] Points {
        get {
            if (m_Spline != null) {
                return m_Spline.pts;
            }
            return m_Empty;
        }
        set {
            // Fewer than four points clear the spline, and the getter then returns an empty array.
            if (value == null || value.Length < 4) {
                m_Spline = null;
            }
            else if ((value.Length >= 4 && m_Spline == null) || (m_Spline != null && m_Spline.pts.Length != value.Length)) {
                m_Spline = new LTSpline(value);
            }
            else if (m_Spline != null) {
                m_Spline.pts = value;
                m_Spline.update();
            }

            Recalculate();
        }
    }

	public void Recalculate() {
        if (m_Spline == null) {
            return;
        }
        m_Spline.update();

        LineRenderer line = GetComponent<LineRenderer>();
        // For example, 4 points with 4 subdivisions give 3 segments × 4 + 1 = 13 positions.
        int positionCount = (Points.Length - 1) * m_Subdivisions + 1;
        line.positionCount = positionCount;

        if (Points.Length < 4) {
            return;
        }

        for (int i = 0; i < Points.Length - 1; i++) {
            for (int j = 0; j < m_Subdivisions; j++) {
                // Sample t runs evenly from 0 to just below 1. With 4 points and 4 subdivisions it
                // steps by 1/12, and the final position is set separately at t = 1.
                float t = ((float)i + (float)j/(float)m_Subdivisions) / (Points.Length - 1);
                Vector3 interp = m_Spline.point( t );
                line.SetPosition( i * m_Subdivisions + j, interp );
            }
        }
        line.SetPosition( positionCount - 1, m_Spline.point (1) );
	}
}

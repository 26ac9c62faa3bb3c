/*
 * Draws a Bézier through a LineRenderer from exactly four Transforms, each frame when all four are
 * set. Recalculate samples 4 × m_Subdivisions + 1 evenly spaced points from t = 0 to 1. For
 * example, 4 subdivisions give 17 points at steps of 1/16.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof(LineRenderer))]
[ExecuteInEditMode]
public class TransformBezier : MonoBehaviour {

    public List<Transform> m_Transforms = new List<Transform>();
    [Range(1,10)]
    public int m_Subdivisions = 4;

    private LTBezier m_Bezier = new LTBezier();
    
	void Update () {
	    if (m_Transforms.Count == 4) {
            if (m_Transforms.TrueForAll(t => t != null)) {
                Recalculate();
            }
        }
	}

    public void Recalculate() {
        m_Bezier.Calculate(m_Transforms[0].position, m_Transforms[1].position, m_Transforms[2].position, m_Transforms[3].position, 0.5f);

        LineRenderer line = GetComponent<LineRenderer>();
        line.positionCount = 4 * m_Subdivisions + 1;
        for (int i = 0; i <= 4 * m_Subdivisions; i++) {
            float t = (float)i / (float)(4 * m_Subdivisions);
            Vector3 interp = m_Bezier.point(t);
            line.SetPosition( i, interp );
        }
    }
}

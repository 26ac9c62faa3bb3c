/*
 * Builds a four-point spline from two endpoints and two directions. Each frame the negated
 * directions become the outer control points around m_Start and m_End, and the line is redrawn.
 */
using UnityEngine;

public class SimpleSpline : Spline {

    public Vector2 m_Start = Vector2.zero;
    public Vector2 m_StartDirection = Vector2.zero;
    public Vector2 m_End = Vector2.zero;
    public Vector2 m_EndDirection = Vector2.zero;

    void Start() {
        // Assigning four points through the setter creates the underlying spline, which Update
        // then edits in place.
        Points = new Vector3[4];
    }
	
	void Update () {
        Points[0] = - m_StartDirection.ToVector3();
        Points[1] = m_Start.ToVector3();
        Points[2] = m_End.ToVector3();
        Points[3] = - m_EndDirection.ToVector3();

        Recalculate();
	}
	
}

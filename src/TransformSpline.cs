/*
 * Rebuilds the spline from a list of Transforms each frame. The first and last positions are
 * repeated as the outer control points; for example, three transforms A, B and C give the five
 * points A, A, B, C, C. UseChildren fills the list from the direct children in order and redraws
 * at once.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class TransformSpline : Spline {

    public List<Transform> m_Transforms = new List<Transform>();

    public void Update() {
        if (m_Transforms.Count == 0) {
            return;
        }
        // A new array is assigned only when the count changes, and the setter then builds the
        // spline. Otherwise positions are written into the existing array.
        if (Points.Length != m_Transforms.Count + 2) {
            Points = new Vector3[m_Transforms.Count + 2];
        }
        SetFromTransform(0,m_Transforms[0]);
        for (int i = 0; i < m_Transforms.Count; ++i) {
            SetFromTransform(i + 1, m_Transforms[i]);
        }
        SetFromTransform(m_Transforms.Count + 1, m_Transforms[m_Transforms.Count-1]);
        
        Recalculate();
    }

    private void SetFromTransform(int a_Index, Transform a_Transform) {
        // Null transforms and out-of-range indices are skipped, so that point keeps its previous
        // position.
        if (a_Transform != null && a_Index >= 0 && a_Index < Points.Length) {
            Points[a_Index] = a_Transform.position;
        }
    }

    public void UseChildren() {
        m_Transforms.Clear();
        for (int i = 0; i < transform.childCount; ++i) {
            m_Transforms.Add(transform.GetChild(i));
        }
        Update();
    }

}

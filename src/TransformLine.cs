/*
 * Feeds a LineRenderer with the positions of a list of Transforms, each shifted by
 * m_TransformOffset's position when one is set.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(LineRenderer))]
[ExecuteInEditMode]
public class TransformLine : MonoBehaviour {

    public Transform m_TransformOffset;
    public bool m_RoundCorners;
    public bool m_AddCornerVertices;
    public List<Transform> m_Transforms = new List<Transform>();

    private int m_VertexCount = -1;
    private float m_Epsilon = 0.01f;

    private void Start() {
        if (m_RoundCorners) {
            GetComponent<LineRenderer>().numCapVertices = 3;
            GetComponent<LineRenderer>().numCornerVertices = 3;
        }
    }

    void Update () {
        LineRenderer line = GetComponent<LineRenderer>();
        if (m_Transforms.Count != m_VertexCount) {
            // Corner mode adds one vertex after every point but the first. For example, 3
            // transforms give 5 positions: P0, P1, P1 plus a step, P2, P2 plus a step.
            int numVertices = m_AddCornerVertices ? m_Transforms.Count * 2 - 1 : m_Transforms.Count;
            line.positionCount = numVertices;
            int cornerVertex = 0;
            for (int i = 0; i < m_Transforms.Count; ++i) {
                // A null entry writes nothing. In plain mode its slot keeps its previous position;
                // in corner mode the later points move up into earlier slots.
                if (m_Transforms[i] != null) {
                    Vector3 offset = (m_TransformOffset) ? m_TransformOffset.position : Vector3.zero;
                    if (!m_AddCornerVertices) {
                        line.SetPosition(i, m_Transforms[i].position + offset);
                    } else {
                        line.SetPosition(cornerVertex++, m_Transforms[i].position + offset);
                        if (i > 0 && m_Transforms[i-1] != null) {
                            // The extra vertex sits m_Epsilon past the point along the incoming
                            // segment, giving the renderer a short final piece to draw the corner
                            // with.
                            Vector3 direction = (m_Transforms[i].position - m_Transforms[i-1].position).normalized * m_Epsilon;
                            line.SetPosition(cornerVertex++, m_Transforms[i].position + offset + direction);
                        }

                    }
                }
            }
        }
    }
}

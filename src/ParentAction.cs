/*
 * Applies up to four independent changes to each given object: reparenting, moving to a copy
 * position, setting the sorting layer of all its renderers, and setting its physics layer.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParentAction : ObjectAction
{
    [Space(10)]
    public Transform m_NewParent;
    public Transform m_CopyPosition;

    public string m_NewRenderLayer = string.Empty;
    public string m_NewPhysicsLayer = string.Empty;

    protected override void OnEachObjectAction(GameObject a_GameObject)
    {
        if (m_NewParent)
        {
            // Assigning transform.parent keeps the object's world position.
            a_GameObject.transform.parent = m_NewParent;
        }

        if (m_CopyPosition)
        {
            a_GameObject.transform.position = m_CopyPosition.position;
        }

        // An empty string skips this step; GetComponentsInChildren includes the object's own
        // renderers as well as its children's.
        if (m_NewRenderLayer != string.Empty)
        {
            List<Renderer> renderers = new List<Renderer>(a_GameObject.GetComponentsInChildren<Renderer>());
            renderers.ForEach(r => r.sortingLayerName = m_NewRenderLayer);
        }

        if (m_NewPhysicsLayer != string.Empty)
        {
            a_GameObject.layer = LayerMask.NameToLayer(m_NewPhysicsLayer);
        }
    }
}

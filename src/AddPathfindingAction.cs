/*
 * On firing, links two pathfinding nodes to each other, or unlinks them when removal is set. Both
 * connection lists are always updated, so the link stays symmetric.
 */
using System.Collections.Generic;

using UnityEngine;

public class AddPathfindingAction : SingleAction
{
    [SerializeField]
    private PathfindingNode m_Node1;
    [SerializeField]
    private PathfindingNode m_Node2;
    [SerializeField]
    private bool m_Remove;

    public override void OnAction()
    {
        base.OnAction();

        if (!m_Remove)
        {
            Helpers.AddOnce(m_Node1.m_Connections, m_Node2);
            Helpers.AddOnce(m_Node2.m_Connections, m_Node1);
        }
        else
        {
            m_Node1.m_Connections.Remove(m_Node2);
            m_Node2.m_Connections.Remove(m_Node1);
        }
    }
}

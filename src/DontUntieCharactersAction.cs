using System.Linq;
using UnityEngine;

public class DontUntieCharactersAction : SingleAction
{
    // Scalable recommendation: This object itself should
    // hold a persistence class of targets to force hold
    [SerializeField]
    private GameObject m_TestIfParentedTo;

    [SerializeField]
    private GameObject m_ParentToInstead;

    /// <summary>
    /// Moves every Character under m_TestIfParentedTo, at any depth, to m_ParentToInstead.
    /// </summary>
    public override void OnAction()
    {
        base.OnAction();

        // Switch parent
        var chars = m_TestIfParentedTo.GetComponentsInChildren<Character>().ToList();

        chars.ForEach(c =>
        {
            c.transform.SetParent(m_ParentToInstead.transform);
        });
    }
}

using UnityEngine;

public class DestroyAction : SingleAction
{
    [Tooltip("Uses current object if null.")]
    public GameObject m_Target;
    public bool m_UseSelf;
    public bool m_TargetChildren;
    public bool m_UseTarget = true;

    public bool m_Immediate = true;

    /// <summary>
    /// The three flags act independently; m_UseTarget and m_TargetChildren both use m_Target, or
    /// this object when it is null.
    /// </summary>
    public override void OnAction()
    {
        if (m_UseSelf)
            Destroy(gameObject);

        if (m_UseTarget)
            Destroy(m_Target ? m_Target : gameObject);

        if (m_TargetChildren)
            Helpers.DestroyChildren((m_Target ? m_Target : gameObject).transform, m_Immediate);
    }
}

/*
 * Deactivates the warning object of the assigned puzzle section before the base action runs.
 */
using UnityEngine;

public class HideWarningAction : SingleAction
{
    [SerializeField]
    private PuzzleSection m_Section;

    public override void OnAction()
    {
        Helpers.SetActiveT(m_Section.Warning, false);

        base.OnAction();
    }
}

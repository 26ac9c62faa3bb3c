/*
 * Fixes a puzzle section on each action; when none is assigned it falls back to a PuzzleSection on
 * this object.
 */
using UnityEngine;

public class FixPuzzleSectionAction : SingleAction
{
    public PuzzleSection m_PuzzleSection;

    protected override void Start()
    {
        if (m_PuzzleSection == null)
            m_PuzzleSection = GetComponent<PuzzleSection>();

        // If no section is found this only warns, and OnAction then does nothing.
        if (m_PuzzleSection == null)
            Debug.LogWarning("Fix Puzzle Section Action has no puzzle section.");

        base.Start();
    }

    public override void OnAction()
    {
        base.OnAction();

        if (m_PuzzleSection)
            m_PuzzleSection.Fix();
    }
}

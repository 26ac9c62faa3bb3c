/*
 * Records a failed attempt on a puzzle section, or a successful one when m_IsFailure is cleared,
 * and falls back to a section on this object.
 */
using UnityEngine;

public class MarkPuzzleSectionAction : SingleAction
{
    public PuzzleSection m_PuzzleSection;
    public bool m_IsFailure = true;

    protected override void Start()
    {
        if (m_PuzzleSection == null)
            m_PuzzleSection = GetComponent<PuzzleSection>();

        if (m_PuzzleSection == null)
            Debug.LogWarning("Mark Puzzle Section Action has no puzzle section.");

        base.Start();
    }

    public override void OnAction()
    {
        base.OnAction();

        // The flag is inverted because RecordAttempt takes success, as in the debug fail call
        // RecordAttempt(false).
        if (m_PuzzleSection)
            m_PuzzleSection.RecordAttempt(!m_IsFailure);
    }
}

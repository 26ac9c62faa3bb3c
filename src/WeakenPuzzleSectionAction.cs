/*
 * For each object the base class hands over, weakens the first PuzzleSection found on it or its
 * children. Null objects and objects without a PuzzleSection are skipped.
 */
using UnityEngine;

public class WeakenPuzzleSectionAction : ObjectAction
{
    protected override void OnEachObjectAction(GameObject a_GameObject)
    {
        base.OnEachObjectAction(a_GameObject);

        if (a_GameObject)
        {
            PuzzleSection section = a_GameObject.GetComponentInChildren<PuzzleSection>();
            if (section)
            {
                section.Weaken();
            }
        }
    }
}

/*
 * Debug shortcuts chosen by inspector flags: they act on the puzzle section or useable nearest
 * Albert's head, advance the story tick, reset configuration or achievements, and cancel the first
 * Micro found.
 */
using UnityEngine;

public class DebugAction : SingleAction
{
    public bool m_WeakenSection;
    public bool m_FailSection;
    public bool m_FixSection;
    public bool m_UseableSuccess;
    public bool m_NextTick;
    public bool m_ClearPrefs;
    public bool m_ResetAchievements;
    public bool m_CloseDebugMenu;

    public override void OnAction()
    {
        Character albert = MonoSingleton<Level>.Instance.GetCharacter(Identity.Albert);

        if (m_WeakenSection || m_FailSection || m_FixSection)
        {
            // Only level children within 2 units of Albert's head are searched.
            PuzzleSection closestSection = Helpers.GetClosestChild<PuzzleSection>(MonoSingleton<Level>.Instance, albert.m_Head.transform.position, 2f);

            // The section flags are checked in priority order, so only one runs: weaken beats fail
            // and fail beats fix.
            if (m_WeakenSection)
                closestSection.Weaken();
            else if (m_FailSection)
                closestSection.RecordAttempt(false);
            else if (m_FixSection)
                closestSection.Fix();
        }

        if (m_UseableSuccess)
        {
            Useable closestUseable = Helpers.GetClosestChild<Useable>(MonoSingleton<Level>.Instance, albert.m_Head.transform.position, 2f);


            // Sends the useable's own success event with the useable as target, as if it had been
            // completed.
            if (m_UseableSuccess)
                Events.Send(this, closestUseable.m_OnSuccessEvent, closestUseable);
        }

        if (m_NextTick)
        {
            Calendar calendar = Object.FindObjectOfType<Calendar>();
            // Shortens the calendar's wait per increment to 0.1 before moving the storyteller to
            // the next tick.
            calendar.m_WaitPerIncrement = 0.1f;
            DeepSingleton<Storyteller>.Instance.NextTick();
        }

        if (m_ClearPrefs)
        {
            DeepSingleton<Configuration>.Instance.ResetAll();
        }

        if (m_ResetAchievements)
        {
            DeepSingleton<Achievements>.Instance.ResetAll(true);
        }

        if (m_CloseDebugMenu)
        {
            // Ends the Micro with the Cancel state.
            Object.FindObjectOfType<Micro>().OnAction(UsedState.Cancel);
        }
    }
}

/*
 * When fired, starts the automated playthrough if the process was launched with the playthrough
 * flag, unless the game state is still loading.
 */
using System.Linq;

public class CheckIfRunPlaythroughAction : SingleAction
{
    bool m_OverrideAndRun = false;

    public override void OnAction()
    {
        base.OnAction();

        if (DeepSingleton<GameState>.Instance.IsLoading)
        {
            return;
        }

        // check if playthrough mode is enabled
        var args = System.Environment.GetCommandLineArgs().ToList();
        if (args.Contains(Helpers.FlagPlaythrough) || m_OverrideAndRun)
        {
            DeepSingleton<Playthrough>.Instance.Run();
        }
    }
}

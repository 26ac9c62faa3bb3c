/*
 * Checks that Fsm runs each state's steps in order. Each state delegate logs every step it gets
 * and returns either the next state or null. The test compares the full log after three updates,
 * including a state change requested from inside a step.
 */
using System.Collections.Generic;
using Xunit;

public class FsmTests
{
    List<string> m_Log = new List<string>();
    Fsm m_Fsm = new Fsm();
    bool m_Go;

    Fsm.StateDelegate Idle(Fsm.Step a_Step)
    {
        m_Log.Add("Idle " + a_Step);
        // Only an UPDATE step with m_Go set returns Moving; every other step returns null, and
        // null keeps Idle as the current state.
        return a_Step == Fsm.Step.UPDATE && m_Go ? Moving : null;
    }

    Fsm.StateDelegate Moving(Fsm.Step a_Step)
    {
        m_Log.Add("Moving " + a_Step);
        if (a_Step == Fsm.Step.UPDATE)
        {
            // A request made inside a step takes effect when the step returns.
            m_Fsm.RequestState(Idle);
            m_Log.Add("requested");
        }
        return null;
    }

    [Fact]
    public void StatesEnterUpdateAndExitInOrder()
    {
        m_Fsm.Start(Idle);
        m_Fsm.Update();
        Assert.True(m_Fsm.IsInState(Idle));
        m_Go = true;
        m_Fsm.Update();
        Assert.True(m_Fsm.IsInState(Moving));
        m_Go = false;
        m_Fsm.Update();

        // The second Update logs Idle UPDATE and then runs Idle EXIT, Moving START and Moving
        // ENTER within that same call. In the third Update, Idle START appears only after
        // "requested" and Moving EXIT.
        Assert.Equal(new[] {
            "Idle START", "Idle ENTER", "Idle UPDATE",
            "Idle UPDATE", "Idle EXIT", "Moving START", "Moving ENTER",
            "Moving UPDATE", "requested", "Moving EXIT", "Idle START", "Idle ENTER" }, m_Log);
        Assert.True(m_Fsm.IsInState(Idle));
    }
}

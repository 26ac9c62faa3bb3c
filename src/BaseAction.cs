/*
 * Base behaviour for event-driven actions, plus a polled condition monitor built on SingleAction.
 * BaseAction queues its registration with Events while enabled, and subclasses override
 * ReceiveEvent to react. ContinuousAction runs TestState on every OnAction, and on every Update
 * while m_Continuous is set. It sends a true or false event to the configured target or to itself.
 */
using UnityEngine;

public class BaseAction : MonoBehaviour
{
    public int m_Order = 0;
    public bool m_LocalEventsOnly = true;

    /// <summary>
    /// Treats a_OnEvent as a comma-separated list with whitespace trimmed; for example "Open,
    /// Close" matches "Close".
    /// </summary>
    public bool MatchEvent(string a_OnEvent, string a_EventName)
    {
        string[] split = a_OnEvent.Split(',');
        foreach (string s in split)
        {
            if (s.Trim() == a_EventName)
            {
                return true;
            }
        }
        return false;
    }

    protected virtual void OnEnable()
    {
        Events.Register(this);
    }

    public virtual void ReceiveEvent(string a_EventName, bool a_LocalEvent)
    {
    }

    protected virtual void OnDisable()
    {
        Events.Unregister(this);
    }
}

public abstract class ContinuousAction : SingleAction
{
    public string m_SendTrueEvent = "True";
    public string m_SendFalseEvent = "False";
    public bool m_Continuous = true;
    public bool m_StartTriggered = false;

    public GameObject m_TrueEventTarget = null;
    public GameObject m_FalseEventTarget = null;

    private bool m_IsTrue = false;

    protected abstract bool TestState();

    protected override void Start()
    {
        base.Start();
        // Set after base.Start, so with m_StartTriggered true a test that already holds sends no
        // first True event.
        m_IsTrue = m_StartTriggered;
    }

    public override void OnAction()
    {
        base.OnAction();
        TestAndSend();
    }

    private void TestAndSend()
    {
        // Skipped entirely while the game is loading or this component is disabled, and m_IsTrue
        // is left unchanged.
        if (DeepSingleton<GameState>.Instance.IsLoading || !enabled)
        {
            return;
        }

        bool testState = TestState();

        // In continuous mode only a change is sent: a false-to-true change sends True once, and
        // repeated true results send nothing. With m_Continuous off, every call sends the current
        // result.
        if (testState && !m_IsTrue || testState && !m_Continuous)
        {
            m_IsTrue = true;
            Events.Send(gameObject, m_SendTrueEvent, m_TrueEventTarget ? m_TrueEventTarget : gameObject);
        }
        else if (!testState && m_IsTrue || !testState && !m_Continuous)
        {
            m_IsTrue = false;
            Events.Send(gameObject, m_SendFalseEvent, m_FalseEventTarget ? m_FalseEventTarget : gameObject);
        }
    }

    protected override void Update()
    {
        base.Update();

        if (m_Continuous)
        {
            TestAndSend();
        }
    }
}

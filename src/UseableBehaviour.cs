/*
 * Tracks which useable a character is closest to and hovering, aims the character's look target at
 * it, and plays an elsewhere speech line when nothing matching is near. Update refreshes the
 * selection before ticking an Fsm whose only state here is an empty virtual StateIdle, which
 * subclasses can override. ClearHold is the shared teardown: it zeroes the popup percent,
 * withdraws hover and ready, drops the selection, and by default clears speech and requests Idle.
 * Leave and OnSpeech both call it.
 */
using UnityEngine;

/// <summary>
/// Handles the current useable / description, persistence
/// </summary>
public class UseableBehaviour : CharacterBehaviour
{
    public bool m_DebugFsm = false;

    Fsm m_Fsm = new Fsm();
    protected Useable m_SelectedUseable;
    protected bool m_IsDescription;

    public bool IsSelected
    {
        get { return m_SelectedUseable != null; }
    }

    public Useable SelectedUseable
    {
        get { return m_SelectedUseable; }
    }

    protected override void Awake()
    {
        m_Fsm.Start(StateIdle);

        base.Awake();
    }

    protected virtual void Update()
    {
        UpdateSelection();

        m_Fsm.m_Debug = m_DebugFsm;
        m_Fsm.Update();
    }

    public override void Leave()
    {
        ClearHold();

        base.Leave();
    }

    protected void UpdateSelection()
    {
        // look at object in range
        Transform lookAt = Character.m_LookAt.transform;

        // Closest useable matching the character's resource type; it may be null.
        Useable selectedUseable = MonoSingleton<Level>.Instance.GetClosestUseable(transform.position, Character.GetResourceType());

        // new selected, cleanup
        if(selectedUseable != m_SelectedUseable && !Character.IsSpeaking)
        {
            // A change of selection is ignored while the character is speaking. Otherwise the old
            // hold is cleared without clearing speech or touching the Fsm.
            ClearHold(true, false);

            // While auto-moving, the old selection is cleared but no new one is taken, so
            // m_SelectedUseable stays null until a frame without auto-move.
            if(!Character.IsAutoMoving)
            {
                m_SelectedUseable = selectedUseable;

                if (m_SelectedUseable != null)
                {
                    m_SelectedUseable.AddHover(Character);
                }
            }
        }

        // Closest useable of any resource type, used here only to tell whether the pointer is near
        // something.
        Useable farClosestUseable = MonoSingleton<Level>.Instance.GetClosestUseable(transform.position, Resource.Type.None);

        // track if pointer is near, or far away
        bool isPointerNear = !Character.m_Pointer.Visible || (farClosestUseable != null && 
            Vector2.Distance(Character.m_Pointer.transform.position, farClosestUseable.SelectionPoint.transform.position) < MonoSingleton<Level>.Instance.MaximumUseableDistance);

        // Playing elsewhere speech
        Resource resource = Character.GetResource();
        // Elsewhere speech needs a primary press, no matching useable, no auto-move or speech in
        // progress, and a pointer that is either hidden or near some useable.
        if (selectedUseable == null && !Character.IsAutoMoving && !Character.IsSpeaking && resource && resource.m_ElsewhereSpeech && isPointerNear)
        {
            Useable uncontrollableUseable = MonoSingleton<Level>.Instance.GetClosestUseable(transform.position, Resource.Type.None);

            if (uncontrollableUseable && Character.Controller.PrimaryDown(Separation.Combined))
            {
                Character.Say(resource.m_ElsewhereSpeech.m_Lines, false);
            }
        }

        // point at currently selection
        if (m_SelectedUseable)
        {
            // Looks at the useable only if it lies on the facing side. The sign of the x offset
            // (Mathf.Sign gives 1 for zero) is compared with Facing cast to int.
            if ((int)Mathf.Sign(m_SelectedUseable.transform.position.x - transform.position.x) == (int)Character.Facing)
            {
                lookAt.position = m_SelectedUseable.transform.position;
            }
            else
            {
                // Otherwise the character looks one unit ahead of its head in the facing
                // direction.
                lookAt.position = Character.m_Head.transform.position + Vector3.right * (int)Character.Facing;
            }
        }
        else
        {
            lookAt.position = Character.m_Head.transform.position + Vector3.right * (int)Character.Facing;
        }
    }

    protected virtual Fsm.StateDelegate StateIdle(Fsm.Step a_Step)
    {
        return null;
    }

    public override void OnSpeech()
    {
        // Speech starting clears the hold but keeps the speech.
        ClearHold(false);
    }

    public void ClearHold(bool a_ClearSpeech = true, bool a_RequestIdle = true)
    {
        // The percent is zeroed first, because SetUsePercent works only while a selection exists
        // and the selection is dropped below.
        SetUsePercent(0, true);

        if(a_RequestIdle)
            m_Fsm.RequestState(StateIdle);

        if (m_SelectedUseable)
        {
            m_SelectedUseable.RemoveHover(Character);
            m_SelectedUseable.RemoveReady(Character);
        }

        m_SelectedUseable = null;

        if (a_ClearSpeech)
        {
            m_IsDescription = Character.Say();
        }
    }

    protected void SetUsePercent(float a_Percent, bool a_Snap = false)
    {
        if(SelectedUseable)
        {
            Popup popup = SelectedUseable.Popup;
            if (popup != null)
            {
                popup.SetPercent(Character.m_Identity, a_Percent, a_Snap);
            }
        }
    }
}

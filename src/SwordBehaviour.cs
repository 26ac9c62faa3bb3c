/*
 * Gives a character a sword with a hold-to-defend, release-to-attack control. An Fsm runs Idle,
 * Attack and Defend: holding primary longer than m_DefendTime in Idle enters Defend, releasing it
 * sooner enters Attack, and Attack returns to Idle after m_AttackTime. The hit itself lands only
 * when the animation sends OnSwordAttack, which calls Level.Attack at the sword tip. OnHit answers
 * false only while in Defend.
 */
using UnityEngine;

public class SwordBehaviour : CharacterBehaviour
{
    [Header("Events: HideAttackHint, HideDefendHint, ShowReloadHint, HideReloadHint")]
    public float m_DefendTime = 0.2f;
    public float m_AttackTime = 0.2f;

    Sword m_Sword;

    Fsm m_Fsm;
    float m_Timer;

    public Vector2 SwordTip
    {
        // Zero when no sword has been assigned.
        get { return (m_Sword) ? m_Sword.Tip : Vector2.zero; }
    }

    //---------------------------------------------------------------------------------------------------
    // assign object when picked up
    //---------------------------------------------------------------------------------------------------
    public override void AssignObject(GameObject a_AssignObject)
    {
        // Takes the picked-up object as the character's item and activates it. A missing Sword
        // component only logs a warning, and later checks on m_Sword then skip their work.
        Character.Item = a_AssignObject;

        Helpers.SetActiveT(a_AssignObject, true);

        m_Sword = a_AssignObject.GetComponent<Sword>();

        if (m_Sword == null)
        {
            Debug.LogWarning("Fight behaviour could not find sword.");
        }
    }

    protected override void Awake()
    {
        base.Awake();
        
        m_Fsm = new Fsm();

        AnimationEventProxy animEventProxy = GetComponent<AnimationEventProxy>();

        if (animEventProxy)
        {
            // Attack resolution comes only from this animation event, not from the state machine.
            animEventProxy.OnEvent += AnimEvent;
        }

        m_BehaviourType = BehaviourTypeEnum.ITEM;
    }

    //---------------------------------------------------------------------------------------------------
    // on attack animation frame finish resolves
    //---------------------------------------------------------------------------------------------------
    void AnimEvent(string a_Event)
    {
        // Ignored while the behaviour is disabled or has no sword.
        if (enabled && m_Sword && a_Event == "OnSwordAttack")
        {
            MonoSingleton<Level>.Instance.Attack(m_Sword.Tip, gameObject);

            Events.Send(this, "HideAttackHint", this);
        }
    }

    void Start()
    {
        m_Fsm.Start(StateIdle);
    }

    public override void Enter()
    {
        base.Enter();

        // Entering always turns the character to face left.
        Character.Facing = Facing.Left;
    }

    void Update()
    {
        m_Fsm.Update();
    }

    //---------------------------------------------------------------------------------------------------
    // takes damage
    //---------------------------------------------------------------------------------------------------
    public override bool OnHit(Hitbox a_Hitbox)
    {
        if (m_Fsm.IsInState(StateDefend))
            return false;

        return true;
    }

    Fsm.StateDelegate StateIdle(Fsm.Step a_Step)
    {
        if(a_Step == Fsm.Step.ENTER)
        {
            SetAnimation(StateIdle);

            m_Timer = 0;
        }
        else if(a_Step == Fsm.Step.UPDATE)
        {
            // hold for defence
            if(Character.Controller.Primary(Separation.Individual))
            {
                // m_Timer grows only while primary is held. With m_DefendTime 0.2, a press held
                // past 0.2 s defends, and a shorter tap is released into an attack.
                m_Timer += GameTime.delta;

                if(m_Timer > m_DefendTime)
                {
                    return StateDefend;
                }
            }
            // release for attack
            if(Character.Controller.PrimaryUp(Separation.Individual))
            {
                // A release that arrives before m_DefendTime is reached lands here; releases from
                // a guard are handled in StateDefend.
                return StateAttack;
            }
        }

        return null;
    }

    Fsm.StateDelegate StateAttack(Fsm.Step a_Step)
    {
        if(a_Step == Fsm.Step.ENTER)
        {
            SetAnimation(StateAttack);

            m_Timer = 0;
        }
        else if(a_Step == Fsm.Step.UPDATE)
        {
            // Attack lasts m_AttackTime seconds whatever the input, and presses during it are not
            // read.
            m_Timer += GameTime.delta;

            if(m_Timer > m_AttackTime)
            {
                return StateIdle;
            }
        }

        return null;
    }

    Fsm.StateDelegate StateDefend(Fsm.Step a_Step)
    {
        if(a_Step == Fsm.Step.ENTER)
        {
            SetAnimation(StateDefend);

            // HideDefendHint is sent on every entry to Defend.
            Events.Send(this, "HideDefendHint", this);
        }
        else if(a_Step == Fsm.Step.UPDATE)
        {
            if(Character.Controller.PrimaryUp(Separation.Individual))
            {
                // Releasing out of a guard goes back to Idle rather than attacking.
                return StateIdle;
            }
        }

        return null;
    }

    public override void Leave()
    {
        base.Leave();

        // Clears the defend pose so the animator does not keep it after the behaviour leaves.
        Character.m_Animator.SetBool("IsSwordDefend", false);
    }

    void SetAnimation(Fsm.StateDelegate a_State)
    {
        // The defend pose follows the state as a bool, while attack is a one-shot trigger;
        // entering Idle or Attack clears the pose.
        Character.m_Animator.SetBool("IsSwordDefend", a_State == StateDefend);

        if (a_State == StateAttack)
        {
            Character.m_Animator.SetTrigger("TriggerSwordAttack");
        }
    }
}

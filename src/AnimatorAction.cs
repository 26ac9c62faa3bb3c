/*
 * Collects Animator components from several configurable sources and relays events from their
 * AnimationEventProxy components into Events. FindAnimator rebuilds m_FoundAnimators from the
 * explicit list, this object, the characters using this object's Useable and the characters
 * matching m_Characters. OnFoundAnimator then subscribes OnAnimationEvent to each proxy. The
 * search runs on every OnAction, and once in Start when m_RegisterOnStart is set, so subclasses
 * can use m_FoundAnimators right after calling base.OnAction.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimatorAction : SingleAction
{
    public bool m_RegisterOnStart;
    [Tooltip("Applies to all animators in characters from useable")]
    public bool m_SearchUseable;
    [Tooltip("Applies to characters.")]
    public Identity m_Characters;
    public bool m_UseSelf;

    public List<Animator> m_Animators = new List<Animator>();
    /// <summary>
    /// Rebuilt by each FindAnimator. It is also the list Unregister detaches from, so it must still
    /// hold the previously subscribed animators until Unregister has run.
    /// </summary>
    protected List<Animator> m_FoundAnimators = new List<Animator>();

    protected override void Start()
    {
        if (m_RegisterOnStart)
        {
            FindAnimator();
        }

        base.Start();
    }

    /// <summary>
    /// Re-sends the proxy's event name with this component as both sender and target, so actions on
    /// this object get the local copy as well as the broadcast one.
    /// </summary>
    public virtual void OnAnimationEvent(string a_Event)
    {
        Events.Send(this, a_Event, this);
    }

    protected virtual void OnFoundAnimator()
    {
        foreach (Animator animator in m_FoundAnimators)
        {
            AnimationEventProxy proxy = animator.GetComponent<AnimationEventProxy>();
            if (proxy)
            {
                proxy.OnEvent += OnAnimationEvent;
            }
        }
    }

    protected void Unregister()
    {
        foreach (Animator animator in m_FoundAnimators)
        {
            AnimationEventProxy proxy = animator.GetComponent<AnimationEventProxy>();
            if (proxy)
            {
                proxy.OnEvent -= OnAnimationEvent;
            }
        }
    }

    private void FindAnimator()
    {
        // Handlers are detached from the old set before it is cleared. Without this, each search
        // would add another subscription to the same proxy, and each animation event would be
        // re-sent once more.
        Unregister();

        m_FoundAnimators.Clear();

        // Entries from m_Animators skip empty or destroyed ones, as the searched ones do.
        m_Animators.ForEach(a => m_FoundAnimators.AddNotNull(a));

        if (m_UseSelf)
        {
            m_FoundAnimators.AddNotNull(GetComponent<Animator>());
        }

        if (m_SearchUseable)
        {
            Useable useable = GetComponent<Useable>();
            if (useable != null && useable.Using.Count > 0)
            {
                foreach (Character character in useable.Using)
                {
                    m_FoundAnimators.AddNotNull(character.GetComponent<Animator>());
                }
            }
        }

        if (m_Characters != 0)
        {
            var characters = MonoSingleton<Level>.Instance.GetCharacters(m_Characters);

            foreach (Character c in characters)
            {
                m_FoundAnimators.AddNotNull(c.GetComponent<Animator>());
            }
        }

        if (m_FoundAnimators.Count > 0)
        {
            OnFoundAnimator();
        }
    }

    /// <summary>
    /// Searches again on every action, so characters that began using the Useable, or appeared in
    /// the level since the last action, are picked up.
    /// </summary>
    public override void OnAction()
    {
        base.OnAction();

        FindAnimator();

        if (m_FoundAnimators.Count == 0)
        {
            Debug.LogWarning("Animator Action could not find animator.", this);
        }
    }
}

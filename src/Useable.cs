/*
 * Lets characters interact with a scene object in two stages. Characters hover it and become
 * ready, and each frame Update runs the ready list through VerifyReady, VerifyUse and
 * VerifyRequire, which check identity, free hands and carried resources. Characters that pass go
 * to Use, which moves the ready list into the using list, positions them and assigns behaviours. A
 * later OnAction or Used call with a success, failure or cancel state then consumes or grants
 * resources, plays result speech, records puzzle attempts, undoes those behaviours, moves users to
 * their finish points and empties the using list. Game state is saved to persistence both when use
 * starts and when it finishes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

/// <summary>
/// Derives from SuccessAction, and its OnAction override passes results into Used only while
/// someone is using it; most pointer callbacks further down report no interaction.
/// </summary>
public class Useable : SuccessAction, IPointerTarget
{
    public bool m_TalkOnly;

    /// <summary>
    /// When set, Used records a successful attempt on m_PuzzleSection; Awake only warns if the
    /// section is missing.
    /// </summary>
    public bool m_FixOnSuccess;
    /// <summary>
    /// When set, any result other than Success, including Cancel, records a failed attempt.
    /// </summary>
    public bool m_MarkOnFailure;
    public PuzzleSection m_PuzzleSection;

    public UseableSpeechProperties m_Speech;
    /// <summary>
    /// Used checks m_HasBeenDescribed for the first eligible user only.
    /// </summary>
    [Tooltip("If speech was never shown due to interaction, play it on success!")]
    public bool m_SpeechOnSuccess;

    /// <summary>
    /// When set, Use gives CutsceneBehaviour to whichever of Albert and Baxter received no
    /// SetToBehaviour entry, and Used removes it again.
    /// </summary>
    public bool m_PauseOtherPlayers;

    public SoundProperties m_UseSound;

    /// <summary>
    /// One lets any single character use it, All needs two ready characters that together cover all
    /// identities, and any other value limits use to that identity.
    /// </summary>
    [SerializeField]
    public Identity m_RequireIdentity = Identity.One;

    [SerializeField]
    public bool m_MoveToOnUse = true;

    [SerializeField]
    public List<MoveTo> m_MoveTo = new List<MoveTo>();

    [SerializeField]
    [Header("First entry used for singleplayer.")]
    public List<SetToBehaviour> m_SetToBehaviour = new List<SetToBehaviour>();

    [SerializeField]
    [Tooltip("Sends 'RequireX' on enabled.")]
    public bool m_SendRequireEvent = true;

    [SerializeField]
    public List<RequireResource> m_Require = new List<RequireResource>();

    [SerializeField]
    [Tooltip("Provides to first character with free hands.")]
    public List<Resource.Type> m_Provides = new List<Resource.Type>();

    [SerializeField]
    public List<MoveTo> m_FinishAt = new List<MoveTo>();

    [SerializeField]
    public string m_SendReadyEvent = "Ready";

    SelectionPoint m_SelectionPoint;
    HoverPoint m_HoverPoint;
    PopupPoint m_PopupPoint;

    /// <summary>
    /// Accumulates GameTime.delta while anyone is using; Use resets it and Used reports it to
    /// analytics.
    /// </summary>
    float m_TimeSinceUse = 0.0f;

    List<Character> m_Hover = new List<Character>();
    /// <summary>
    /// Update consumes this list every frame, either moving it into m_Using or clearing it with a
    /// refusal.
    /// </summary>
    List<Character> m_Ready = new List<Character>();
    /// <summary>
    /// While this list is non-empty, lone characters are turned away and the use timer runs; Used
    /// empties it at the end.
    /// </summary>
    List<Character> m_Using = new List<Character>();

    /// <summary>
    /// Records per identity whether the description speech has been spoken, so that on success Used
    /// can play it to a first user who never heard it.
    /// </summary>
    Dictionary<Identity, bool> m_HasBeenDescribed = new Dictionary<Identity, bool>();

    public List<Character> Ready { get { return m_Ready; } }
    public List<Character> Using { get { return m_Using; } }
    public List<Character> Hover { get { return m_Hover; } }

    /// <summary>
    /// Starts at the parent, not this object, and returns the section of the nearest ancestor
    /// Placement, or null when no ancestor has one.
    /// </summary>
    public Section GetSection()
    {
        for (Transform t = transform.parent; t; t = t.parent) {
            Placement p = t.GetComponent<Placement>();
            if (p) {
                return p.GetSection();
            }
        }
        return null;
    }

    public Popup Popup { get { return m_PopupPoint ? m_PopupPoint.Popup : null; } }
    public SelectionPoint SelectionPoint { get { return m_SelectionPoint; } }

    /// <summary>
    /// The invariant culture keeps a dot as the decimal separator in analytics payloads whatever
    /// the locale, so 2.5 seconds is sent as 2.5.
    /// </summary>
    string TimeSinceUse { get { return m_TimeSinceUse.ToString(CultureInfo.InvariantCulture); } }

    /// <summary>
    /// Invoked after each VerifyUse that gets past the free-hands check, whether or not the
    /// requirements were met.
    /// </summary>
    public System.Action OnUseOrRequire;

    // ===============================

    private void Awake()
    {
        // Each of the three points is taken from this object or a child, or added to this object
        // when absent, so the rest of the class can reach them.
        m_SelectionPoint = GetComponentInChildren<SelectionPoint>();
        if (m_SelectionPoint == null) {
            m_SelectionPoint = gameObject.AddComponent<SelectionPoint>();
        }
        m_SelectionPoint.m_Useable = this;

        m_HoverPoint = GetComponentInChildren<HoverPoint>();
        if (m_HoverPoint == null) {
            m_HoverPoint = gameObject.AddComponent<HoverPoint>();
        }
        m_HoverPoint.m_Useable = this;

        m_PopupPoint = GetComponentInChildren<PopupPoint>();
        if (m_PopupPoint == null) {
            m_PopupPoint = gameObject.AddComponent<PopupPoint>();
        }

        // MoveTo entries are bound to this transform here, before Use or Used asks them to move
        // anyone.
        m_MoveTo.ForEach(m => m.m_UseableTransform = transform);
        m_FinishAt.ForEach(f => f.m_UseableTransform = transform);

        // A missing puzzle section only logs a warning at this point.
        if (m_FixOnSuccess || m_MarkOnFailure)
        {
            if (m_PuzzleSection == null)
            {
                Debug.LogWarning("Trying to fix or mark unspecified puzzle section.");
            }
        }
    }

    void Start()
    {
        if (m_PopupPoint != null) {
            // The popup is created in Start, after Awake has bound all three points.
            m_PopupPoint.Create(this);
        }
    }

    void Update()
    {
        // Readiness is checked every frame, so a character added through AddReady is accepted or
        // turned away on the next Update.
        VerifyReady();

        if (m_Using.Count > 0) {
            m_TimeSinceUse += GameTime.delta;
        }
    }

    void VerifyReady()
    {
        // Two ready characters are accepted only when the useable requires All and their two
        // identities together satisfy Helpers.IsAllIdentities; otherwise an error is logged.
        if (m_Ready.Count == 2) {
            List<Identity> readyIdentities = new List<Identity> { m_Ready[0].m_Identity, m_Ready[1].m_Identity };
            if (m_RequireIdentity == Identity.All && Helpers.IsAllIdentities(readyIdentities)) {
                VerifyUse();
            }
            else {
                Debug.LogError("Multiple or invalid players trying to access single useable " + name);
            }
        }
        else if (m_Ready.Count == 1) {
            Identity first = m_Ready[0].m_Identity;

            // A lone character gets the in-use line while someone else is using the object, and
            // the ready list is cleared.
            if (m_Using.Count > 0) {
                m_Ready[0].Say(Language.Instance.m_InUseBy, false);
                ClearReady();
            }
            else if (m_RequireIdentity == Identity.All) {
                // Do Nothing
            }
            else if (m_RequireIdentity == Identity.One || m_RequireIdentity == first) {
				// Reached for One or a matching identity; for example, a useable that requires
				// Baxter falls through to the refusal below when Albert is ready, while with All a
				// lone character simply waits.
				VerifyUse();
			}
            else {
                m_Ready[0].Say(Language.Instance.m_OnlyUseByOther, false);
                ClearReady();
            }
        }
        else if (m_Ready.Count != 0)
        {
            Debug.LogError("Invalid number of players trying to use " + name);
        }
    }

    void VerifyUse()
    {
        if (m_Ready.Count == 0)
        {
            Debug.LogError("Trying to verify use with no players ready.");
        }

        // Counts ready characters with empty hands; for example, two provided types with one of
        // two ready characters holding something gives free 1 < 2, so the first ready character
        // says the hands-full line.
        if (m_Provides.Count > 0) {
            int free = 0;
            foreach (Character c in m_Ready) {
                if (c.GetResource() == null) {
                    ++free;
                }
            }
            if (free < m_Provides.Count) {
                m_Ready.First().Say(Language.Instance.m_HandsFull, false);
                ClearReady();
                return;
            }
        }

        // Use runs only when no unsupplied requirement is missing; OnUseOrRequire fires in both
        // cases.
        if (VerifyRequire()) {
            Use();
        }

        if (OnUseOrRequire != null) OnUseOrRequire();
    }

    bool VerifyRequire()
    {
        bool coop = (DeepSingleton<GameState>.Instance.CoopType == CoopType.Multiplayer);

        // In singleplayer only characters matching Albert count as carriers; in multiplayer every
        // ready character does.
        List<Character> ready = m_Ready.Where(r => (coop) ? true : r.m_Identity.Match(Identity.Albert)).ToList();

        // OrderByDescending sorts true above false, so requirements some ready character can meet
        // are handled before missing ones, which end the loop.
        IOrderedEnumerable<RequireResource> orderedRequire = m_Require.Where(r => { return !r.IsSupplied; }).OrderByDescending(r => {
            return ready.Exists(rdy => rdy.HasResource(r.m_ResourceType, false)); // Prioritise ready characters with resource on useable.
        });

        foreach (RequireResource require in orderedRequire)
        {           
            List<Character> items = ready.Where(c => c.HasResource(require.m_ResourceType, false)).ToList();

            bool missing = (items.Count() == 0);
            // In singleplayer with more than one outstanding requirement, a held resource is taken
            // from its carrier, its supply point is activated and the handover is stored in
            // GameState; otherwise the carrier keeps it.
            if (!missing && !coop && orderedRequire.Count() > 1) {
                items.ForEach(c => {
                    c.RemoveResource();
                    require.m_SupplyPoint.SetActiveT(true);
                });
                DeepSingleton<GameState>.Instance.SetUseableResource(name, require.m_ResourceType);
            }

            else if (missing) {

				if (m_SendRequireEvent) {
					Events.Send(gameObject, "Require" + require.m_ResourceType.ToString(), gameObject);
				}

				// The spoken line is the first one present among the requirement's override line,
				// its failure line and the resource's own require speech.
				if (require.m_OverrideRequire != null) {
                    
					// A single-line override is spoken by the character whose identity matches
					// that line, ready or not.
					if (require.m_OverrideRequire.m_Lines.Lines.Count == 1) {
						Identity requireOn = require.m_OverrideRequire.m_Lines.Lines.First().Identity;
						Level.Instance.GetCharacter(requireOn).Say(require.m_OverrideRequire, false);
					} 
					else {
						m_Ready.First().Say(require.m_OverrideRequire, false);
					}
				}
				else if (require.m_OverrideFailure != null) {
					m_Ready.First().Say(require.m_OverrideFailure, false);
				}
				else {
					Resource resource = Storyteller.Instance.ResourceFromType(require.m_ResourceType);
					if (resource) {
						m_Ready.First().Say(resource.m_RequireSpeech, false);
					}
					else {
						// A resource type with no matching resource only logs an error, and nobody
						// speaks.
						Debug.LogError("Could not find resource of type " + require.m_ResourceType.ToString());
                        ClearReady();
					}
				}

				// A single missing requirement refuses the whole use, and the requirements after
				// it are not checked.
				ClearReady();
				return false;
			}
        }
        // Also reached when every requirement is already supplied.
        return true;
    }

    public void AddHover(Character a_Character)
    {
        // Only a newly added hover refreshes the popup, so repeated calls for the same character
        // do nothing.
        if (!m_Hover.Contains(a_Character)) {
            m_Hover.Add(a_Character);
            m_PopupPoint.UpdateState(PopupState.AUTO);
        }
    }

    public void RemoveHover(Character a_Character)
    {
        // The popup is refreshed only when a character actually leaves.
        if (m_Hover.Contains(a_Character)) {
            m_Hover.Remove(a_Character);
            m_PopupPoint.UpdateState(PopupState.AUTO);
        }
    }

    public void AddReady(Character a_Character)
    {
        // Nothing is decided here; the next Update judges the ready list through VerifyReady.
        m_Ready.AddOnce(a_Character);
    }

    public void RemoveReady(Character a_Character)
    {
        m_Ready.Remove(a_Character);
    }

    public bool Describe(Character a_Character, bool a_IgnoreUsing = false)
    {
        // The describe analytics event is sent on every call, even when only the in-use line is
        // spoken.
        Analytics.Instance.SendDesignMessage(Analytics.AssembleEventID(EventCategory.USEABLE, UseableCategory.DESCRIBE, name));
        
        bool saying = false;
        // a_IgnoreUsing lets Used describe the object while users are still listed.
        if (m_Using.Count > 0 && !a_IgnoreUsing) {
            saying = a_Character.Say(Language.Instance.m_InUseBy, false);
        }
        else {
            m_PopupPoint.ShowCollider(false);
            saying = a_Character.Say(m_Speech, false);
            // The identity is marked as described even when Say returns false.
            m_HasBeenDescribed[a_Character.m_Identity] = true;
            // The popup hides while the speech plays and shows again if nothing was said.
            if (saying) {
                m_PopupPoint.UpdateState(PopupState.HIDE);
            }
            else {
                m_PopupPoint.UpdateState(PopupState.SHOW);
            }
        }
        return saying;
    }

    public bool IsAvailable(Identity a_Identity)
    {
        // With no popup there is no progress to read, so the useable counts as unavailable.
        if (!Popup) {
            return false;
        }
        // Available means the relevant progress value is exactly 0; for All it is enough that
        // either Albert's or Baxter's progress is 0.
        if (m_RequireIdentity == Identity.One || m_RequireIdentity == a_Identity) {
            return Popup.m_SingleProgress.GetValue(false) == 0.0f; 
        }
        else if (m_RequireIdentity == Identity.All) {
            return Popup.m_AlbertProgress.GetValue(false) == 0.0f || Popup.m_BaxterProgress.GetValue(false) == 0.0f;
        }
        // A useable that requires a specific identity is unavailable to any other identity.
        return false;
    }

    public void Use()
    {
        // Ready characters are moved into m_Using before ClearReady runs with a_IsDeny false, so
        // no deny event is sent but their holds are still released.
        m_Using.AddRange(m_Ready);
        ClearReady(false);

        if (m_MoveToOnUse) {
            // Each MoveTo entry moves the using character whose identity matches it.
            m_MoveTo.ForEach(m => m.Move(Using.Find(c => Helpers.Match(c.m_Identity, m.m_Identity))));
        }

        DeepSingleton<GameState>.Instance.SaveToPersistence();

        if (m_SetToBehaviour.Count > 0) {
            // Claims from the previous use are reset so every entry can be assigned again.
            m_SetToBehaviour.ForEach(s => {
                s.m_IsUsed = false;
                s.m_SetOnIdentity = Identity.None;
            });

            List<Resource> removedResource = new List<Resource>();
            // In singleplayer with two entries that both name a concrete resource, every user's
            // item is taken off first so the loop can hand items back by entry index.
            if (DeepSingleton<GameState>.Instance.CoopType == CoopType.Singleplayer 
                && m_SetToBehaviour.Count == 2
                && m_SetToBehaviour[0].m_CheckResource != Resource.Type.Any && m_SetToBehaviour[0].m_CheckResource != Resource.Type.None 
                && m_SetToBehaviour[1].m_CheckResource != Resource.Type.Any && m_SetToBehaviour[1].m_CheckResource != Resource.Type.None)
            {
                foreach (Character c in m_Using) {
                    Resource resource = c.RemoveResource(false);
                    removedResource.AddNotNull(resource);
                }
            }

            for (int i = 0; i < m_Using.Count; ++i) {
                Character character = m_Using[i];
                SetToBehaviour set = null;

                // Multiplayer picks the first unclaimed entry whose check resource the character
                // holds.
                if (DeepSingleton<GameState>.Instance.CoopType == CoopType.Multiplayer) {
                    set = m_SetToBehaviour.FirstOrDefault(s => !s.m_IsUsed && character.HasResource(s.m_CheckResource));
                }
                else if (m_SetToBehaviour.Count == 2) {
                    // Singleplayer with two entries pairs user i with entry i and gives back a
                    // removed item of the entry's type, or a new one from the Storyteller when
                    // none matches.
                    set = m_SetToBehaviour[i];
                    if (set.m_CheckResource != Resource.Type.Any && set.m_CheckResource != Resource.Type.None) {
                        Resource resource = removedResource.FirstOrDefault(r => r.m_Type == set.m_CheckResource);
                        if (resource) {
                            character.SetResource(resource);
                        }
                        else {
                            resource = Storyteller.Instance.ResourceFromType(set.m_CheckResource);
                            character.SetResource(resource);
                        }
                        // Record resource as supplied in GameState for Baxter.
                        if (character.m_Identity == Identity.Baxter) {
                            DeepSingleton<GameState>.Instance.SetUseableResource(name, resource.m_Type);
                        }
                    }
                }
                else if (m_SetToBehaviour.Count == 1) {
                    set = m_SetToBehaviour.FirstOrDefault(s => !s.m_IsUsed && character.HasResource(s.m_CheckResource));
                }
                else {
                    Debug.Log("SetToBehaviour count is " + m_SetToBehaviour.Count);
                }

                // The chosen entry adds or removes its named behaviour and is then claimed and
                // tagged with the character's identity so Used can undo it.
                if (set != null) {
                    if (set.m_Add) {
                        character.AddBehaviour(set.m_BehaviourName, set.m_AssignObject, this);
                    }
                    else {
                        character.RemoveBehaviour(set.m_BehaviourName);
                    }
                    set.m_IsUsed = true;
                    set.m_SetOnIdentity = character.m_Identity;
                }
                else {
                    Debug.LogWarning("Assigning behaviours but could not find enough in SetToBehaviour.", this);
                }
            }

            if (m_PauseOtherPlayers)
            {
                // Albert or Baxter is paused only if no entry is tagged with them; for example, if
                // only Albert was assigned, Baxter gets CutsceneBehaviour.
                var otherPlayers = new List<Identity> { Identity.Albert, Identity.Baxter };
                otherPlayers.RemoveAll(i => m_SetToBehaviour.Exists(s => s.m_SetOnIdentity == i));

                otherPlayers.ForEach(c => Level.Instance.GetCharacter(c).AddBehaviour("CutsceneBehaviour"));
            }
        }

        if (m_UseSound) {
            m_UseSound.Play(SoundOrigin.Level);
        }

        // The timer restarts here so the analytics sent by Used measure this use only.
        m_TimeSinceUse = 0.0f;

        Analytics.Instance.SendDesignMessage(Analytics.AssembleEventID(EventCategory.USEABLE, UseableCategory.USE, name));

        Events.Send(this, m_SendReadyEvent, this);
    }

    void ClearReady(bool a_IsDeny = true)
    {
        // Only a refusal sends deny analytics; Use passes false.
        if (a_IsDeny) {
            Analytics.Instance.SendDesignMessage(Analytics.AssembleEventID(EventCategory.USEABLE, UseableCategory.DENY, name));
        }
        // Holds on both behaviour types are released before the list is emptied, because the
        // lookup needs the ready characters.
        List<UseableBehaviour> behaviours = m_Ready.Select(c => c.GetComponent<UseableBehaviour>()).Where(b => b != null).ToList();
        behaviours.ForEach(b => b.ClearHold(false, true));

        List<PercivalBehaviour> percivals = m_Ready.Select(c => c.GetComponent<PercivalBehaviour>()).Where(b => b != null).ToList();
        percivals.ForEach(b => b.ClearHold());

        m_Ready.Clear();
    }

    public override void OnAction(UsedState a_UsedState)
    {
        // Results that arrive while nobody is using the object are ignored.
        if (Using.Count > 0) {
            Used(a_UsedState);
        }
    }

    // OnAction called by Action.Event.
    public void Used(UsedState a_UsedState)
    {
        // Each requirement set to be consumed on this outcome turns off its supply point and takes
        // the resource from any user still holding it; Cancel counts as a non-success here.
        foreach (RequireResource r in m_Require) {
            if ((r.m_ConsumeOnSuccess && a_UsedState == UsedState.Success) || (r.m_ConsumeOnFailure && a_UsedState != UsedState.Success)) {
                if (r.m_SupplyPoint) {
                    r.m_SupplyPoint.SetActiveT(false);
                }
                foreach (Character c in m_Using) {
                    if (c.HasResource(r.m_ResourceType, false)) {
                        c.RemoveResource(true);
                    }
                }
            }
        }

        if (a_UsedState == UsedState.Success) {

            // In singleplayer only users matching Albert receive provided items or trigger the
            // description; in multiplayer all users do.
            var optionalAlbert = m_Using.Where(c => (DeepSingleton<GameState>.Instance.CoopType == CoopType.Singleplayer) ? c.m_Identity.Match(Identity.Albert) : true);

            // On success every supply point is switched off and the stored useable resource
            // cleared, whatever the consume flags say.
            m_Require.ForEach(r => { if (r.m_SupplyPoint != null) r.m_SupplyPoint.SetActiveT(false); });
            DeepSingleton<GameState>.Instance.ClearUseableResource(name);

            bool provided = false;
            for (int i = 0; i < optionalAlbert.Count(); ++i) {
                Character c = optionalAlbert.ElementAt(i);
                if (c.GetResource() == null) {
                    // The i-th user gets the i-th provided type, and only if their hands are
                    // empty. A None entry, or none left for that user, leaves them empty-handed.
                    Resource.Type type = (i < m_Provides.Count) ? m_Provides[i] : Resource.Type.None;
                    if (type != Resource.Type.None) {
                        Resource resource = Storyteller.Instance.ResourceFromType(type);
                        c.SetResource(resource, true);
                        provided = true;
                    }
                }
            }

            // The first eligible user hears the description only if their identity was never
            // marked in m_HasBeenDescribed.
            if (optionalAlbert.Count() > 0 && m_SpeechOnSuccess) {
                Character main = optionalAlbert.First();
                if (!m_HasBeenDescribed.ContainsKey(main.m_Identity) || !m_HasBeenDescribed[main.m_Identity]) {
                    Describe(main, true);
                }
            }

            // The error is logged only when nothing at all was handed out; a partial handout logs
            // nothing.
            if (!provided && m_Provides.Count > 0) {
                Debug.LogError("Could not provide all resources!", gameObject);
            }

            Analytics.Instance.SendDesignMessage(Analytics.AssembleEventID(EventCategory.USEABLE, UseableCategory.SUCCESS, name), TimeSinceUse);
        }
        else if (a_UsedState == UsedState.Failure) {
            Analytics.Instance.SendDesignMessage(Analytics.AssembleEventID(EventCategory.USEABLE, UseableCategory.FAILURE, name), TimeSinceUse);
        }
        else if (a_UsedState == UsedState.Cancel) {
            Analytics.Instance.SendDesignMessage(Analytics.AssembleEventID(EventCategory.USEABLE, UseableCategory.CANCEL, name), TimeSinceUse);
        }

        // Each entry's behaviour is removed from the character tagged in Use, skipping identities
        // for which GetCharacter returns nothing.
        foreach (SetToBehaviour s in m_SetToBehaviour) {
            Character c = Level.Instance.GetCharacter(s.m_SetOnIdentity);
            if (c) {
                c.RemoveBehaviour(s.m_BehaviourName);
            }
        }

        if (m_PauseOtherPlayers)
        {
            var otherPlayers = new List<Identity> { Identity.Albert, Identity.Baxter };
            // The same set of untagged players as in Use is computed, because the tags set there
            // are still in place.
            otherPlayers.RemoveAll(i => m_SetToBehaviour.Exists(s => s.m_SetOnIdentity == i));

            otherPlayers.ForEach(c => Level.Instance.GetCharacter(c).RemoveBehaviour("CutsceneBehaviour"));
        }

        if (m_Speech) {
            // Success uses the m_Success lines and any other state uses m_Failure; the first user
            // who has a line for their identity speaks.
            var speechLines = (a_UsedState == UsedState.Success) ? m_Speech.m_Success : m_Speech.m_Failure;
            var speaker = m_Using.FirstOrDefault(c => speechLines.Get(c.m_Identity) != null);
            if (speaker) {
                speaker.Say(speechLines);
            }
        }

        if (m_FixOnSuccess && a_UsedState == UsedState.Success) {
            m_PuzzleSection.RecordAttempt(true);
        }
        else if (m_MarkOnFailure && a_UsedState != UsedState.Success) {
            m_PuzzleSection.RecordAttempt(false);
        }

        if (m_PuzzleSection) {
            // Users are reparented under the puzzle section before being moved to their finish
            // points.
            Using.ForEach(c => c.transform.parent = m_PuzzleSection.transform);
        }

        m_FinishAt.ForEach(m => m.Move(Using.Find(c => Helpers.Match(c.m_Identity, m.m_Identity))));

        // Emptying m_Using lets VerifyReady accept a lone character again and stops the use timer.
        Using.Clear();

        DeepSingleton<GameState>.Instance.SaveToPersistence();
    }

    void OnDrawGizmos()
    {
        // Both move lists are drawn relative to this object's position.
        m_MoveTo.ForEach(m => m.OnDrawGizmos(transform.position));
        m_FinishAt.ForEach(m => m.OnDrawGizmos(transform.position));
    }

    // ====================================================

    #region Interface Implementation
    public bool OnPointerDrag(Pointer a_Pointer, IController a_Controller)
    {
        // Drag and hover are declined, and the enter, leave, down and up callbacks do nothing.
        return false;
    }

    public bool OnPointerHover(Pointer a_Pointer, IController a_Controller)
    {
        return false;
    }

    public void OnPointerEnter(Pointer a_Pointer)
    {
        
    }

    public void OnPointerLeave(Pointer a_Pointer)
    {
        
    }

    public void OnPointerDown(Pointer a_Pointer)
    {
        
    }

    public void OnPointerUp(Pointer a_Pointer)
    {
        
    }

    public bool CanPointerInteract(Pointer a_Pointer)
    {
        return true;
    }

    public PointerIcon GetPointerIcon()
    {
        // Talk-only useables show the speech icon and all others show the hover icon.
        return (m_TalkOnly) ? PointerIcon.Speech : PointerIcon.Hover;
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }
	#endregion
}

/*
 * Builds and advances the voyage's story arc, a list of sections drawn from pools set in the
 * inspector. GenerateStory seeds UnityEngine.Random from a stored seed, or a new one if asked, and
 * fills two 100-character strings. GenerateStoryArc then picks pinches, a climax with its crisis,
 * an arrival, a departure, empty fillers and a supplier section per required resource type.
 * Progress is a tick held in GameState and persisted on each change. OnTickReached weakens the
 * puzzle section for the current tick, and SynchroniseRunning periodically raises the tick to
 * match sections already fixed or bypassed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
//------------------------------------------------------------------------------
[Serializable]
public class SpecialDayOverride
{
	public int m_DisasterCount;
	public StoryType m_StoryType;
	public bool m_Reverse = true;
}

//------------------------------------------------------------------------------
// Supplies sections corresponding to Resource required by Useables.
[Serializable]
public class ResourceTypeSupplier
{
	public Resource.Type m_Type;
	/// <summary>
	/// Awake and GenerateStoryArc map m_Type to this resource for ResourceFromType; when several
	/// suppliers share a type, the list's last one wins until GetResourceSupplier overwrites the
	/// entry with the one it picks.
	/// </summary>
	public Resource m_Resource;
	[Tooltip("If provided will automatically spawn section when resource is required by another.")]
	public Section m_Supplier;
}

//------------------------------------------------------------------------------
public class Storyteller : DeepSingleton<Storyteller>
{
    [Tooltip("Automatically generated per voyage.")]
    public List<Section> m_StoryArc;
    public List<ClimaxSection> m_Climaxes = new List<ClimaxSection>();
    public List<Section> m_Departures = new List<Section>();
    public List<Section> m_Arrivals = new List<Section>();
    public List<PuzzleSection> m_Pinches = new List<PuzzleSection>();
    /// <summary>
    /// When m_Pinches has fewer candidates than this, the shortfall is made up with m_Empty
    /// sections appended after the departure.
    /// </summary>
    public int m_TargetPinches = 4;
    public List<ResourceTypeSupplier> m_ResourceSuppliers = new List<ResourceTypeSupplier>();
    public Section m_Empty;
    Dictionary<Resource.Type, Resource> m_ResourceMap = new 
        Dictionary<Resource.Type, Resource>();
    public int m_VoyageDays = 39;
	public int DisplayDay{ get
		{
			// The minus one and plus one cancel, so the result is m_VoyageDays times tick over the
			// number of puzzle sections: 39 days, 6 puzzles and tick 2 give 39*2/6 = 13.
			int puzzleCount = m_StoryArc.Where(s => s is PuzzleSection).Count()-1;
			float story = GetTick()/(float)(puzzleCount+1);

			return Mathf.RoundToInt(m_VoyageDays * story);
		}
	}
    [Tooltip("Excludes landing.")]
    public int m_ClimaxDaysFromEnd = 0;
    public int m_CrisisDaysFromEnd;

	private string m_NextLevelName = string.Empty;

	public int GetTick() => DeepSingleton<GameState>.Instance.Tick;

	public void SetTick(int a_Value)
    {
		DeepSingleton<GameState>.Instance.Tick = a_Value;
		// The tick is saved through GameState on every change, including each step made by
		// NextTick.
		DeepSingleton<GameState>.Instance.SaveToPersistence();

		if (m_DebugStory)
        {
            Debug.Log("Storyteller tick is now " + GetTick(), gameObject);
        }
    } 
    public void NextTick()
    {
		SetTick(GetTick()+1);
	}

	private float m_RunningCheckTime;
    public bool m_DebugGeneration;
    public bool m_DebugStory;
	public bool Running { get => DeepSingleton<GameState>.Instance.StoryRunning; set => DeepSingleton<GameState>.Instance.StoryRunning = value; }

	protected override void Awake()
	{
		base.Awake();

        m_ResourceSuppliers.ForEach(s => m_ResourceMap[s.m_Type] = s.m_Resource);
	}

	private void LateUpdate()
	{
		Events.Update();
	}

	private void Update()
	{
        DeepSingleton<GameState>.Instance.SecondsElapsed += Time.deltaTime;

		SynchroniseRunning();
	}

	private void SynchroniseRunning()
	{
		if (DeepSingleton<GameState>.Instance.Region == GameRegion.Ship && !DeepSingleton<GameTime>.Instance.IsPaused)
		{
			// Time accumulates only in the Ship region while unpaused, and the check runs once per
			// 20 seconds of that time; the timer resets before the early return below.
			if((m_RunningCheckTime += GameTime.delta) > m_RunningCheckInterval)
			{
				m_RunningCheckTime = 0f;

				if(!Helpers.IsMicroOpen())
				{
					// Unless a micro view is open, the check is skipped when no character has a
					// PathBehaviour, leaving the next attempt a full interval away.
					if (!MonoSingleton<Level>.Instance.GetCharacters(Identity.All).Exists(c => c.HasBehaviour("PathBehaviour")))
					{
						return;
					}
				}

				// This counts fixed-or-bypassed puzzle sections, plus one if "Castoff" is
				// recorded. E.g. castoff done and two puzzles fixed gives 3, which lifts a tick of
				// 1 to 3 and sets Running. The tick only ever rises here.
				int bypassed = m_StoryArc.Where(s => s is PuzzleSection).Cast<PuzzleSection>().ToList().Where(p => p.IsFixedOrBypassed).Count();
				bypassed += DeepSingleton<GameState>.Instance.IsActionDataTrue("Castoff") ? 1 : 0;

				if (bypassed > GetTick())
                {
                    SetTick(bypassed);
                    Running = true;

                    // With bypassed at 3, the log names m_StoryArc[1] for context; below 2 there
                    // is no section to name.
                    string info = bypassed >= 2 ? " (after " + m_StoryArc[bypassed-2].name + ")" : string.Empty;

                    Debug.LogError("SynchroniseRunning set tick to " + bypassed+info);
                }
			}
		}
	}

	public void ResetRunningCheckTimer() => m_RunningCheckTime = 0f;

	private float m_RunningCheckInterval = 20.0f;

    public string m_RandomNumberString = string.Empty;
    public string m_RandomLetterString = string.Empty;

    public void GenerateStory(bool a_GenerateNew)
    {
        if(a_GenerateNew)
        {
            System.Random rand = new System.Random();
            // A new seed is stored in GameState and sent as "story:seed" in invariant culture; a
            // later call with false reseeds UnityEngine.Random with that same value.
            DeepSingleton<GameState>.Instance.RandomSeed = rand.Next();
            DeepSingleton<GameState>.Instance.SecondsElapsed = 0.0f;

            DeepSingleton<Analytics>.Instance.SendDesignMessage(Analytics.AssembleEventID(EventCategory.STORY, StoryCategory.SEED), DeepSingleton<GameState>.Instance.RandomSeed.ToString(CultureInfo.InvariantCulture));
        }

        UnityEngine.Random.InitState(DeepSingleton<GameState>.Instance.RandomSeed);

        m_RandomNumberString = string.Empty;
        m_RandomLetterString = string.Empty;

        List<string> pool = new List<string>();

        for (int i = 0; i < 100; ++i)
        {
            // Letters come from a 26-entry shuffled pool; each pass removes its first entry and it
            // is refilled when empty, so 100 characters use three full pools and 22 entries of a
            // fourth, while digits are drawn independently.
            if (pool.Count <= 0)
            {
                for (int l = 0; l < 26; ++l)
                {
                    pool.Add(Helpers.GetCharFromInt(Helpers.RandomCharType.LETTER, l));
                }

                pool.Shuffle();
            }

            m_RandomNumberString += Dice.Range(0, 10).ToString();
            m_RandomLetterString += Helpers.First(pool);

            pool.RemoveAt(0);
        }

        m_StoryArc = GenerateStoryArc();
    }

    private List<Section> GenerateStoryArc()
    {
        List<Section> sections = new List<Section>();

        // toFill is how many pinch slots there are no candidates for, none when candidates
        // outnumber them; the loop below picks only the remaining count, which is never more than
        // m_Pinches.Count.
        int toFill = Mathf.Max(0, m_TargetPinches - m_Pinches.Count);
		
		// With m_TargetPinches at 4 and 3 candidates, toFill is 1 and i runs from 1 to 3, so all
		// three are picked and one m_Empty is added later.
		for (int i = toFill; i < m_TargetPinches; ++i)
        {
            Section section = m_Pinches.PickRandomWhere(p => !sections.Contains(p));

            if(m_DebugGeneration)
            {
                Debug.Log("Picked pinch : " + section.name, this);
            }

            sections.AddOnce(section);
        }

        ClimaxSection climax = m_Climaxes.PickRandom();

        if(climax)
        {
            if (m_DebugGeneration)
            {
                Debug.Log("Picked climax : " + climax.name + " with crisis : " + climax.m_CrisisSection.name, this);
            }

            // Indexes count from the list's current end: with 4 pinches and m_CrisisDaysFromEnd at
            // 1, the crisis goes in at 3. The climax index is taken after that insert, so 0 puts
            // the climax last. Values above the list length make Insert throw.
            int crisisIndex = sections.Count - m_CrisisDaysFromEnd;
            sections.Insert(crisisIndex, climax.m_CrisisSection);

			int climaxIndex = sections.Count - m_ClimaxDaysFromEnd;
            sections.Insert(climaxIndex, climax);
        }
        else
        {
            Debug.LogWarning("Could not pick climax!", gameObject);
        }

        // Arrival and departure go after the pinches and climax. OnTickReached maps tick t to
        // m_StoryArc[t-1] for the first puzzle-count entries, so non-puzzle sections placed among
        // them hit its warning.
        Section arrival = m_Arrivals.PickRandom();

        if(m_DebugGeneration)
        {
            Debug.Log("Picked arrival : " + arrival.name, this);
        }

        sections.AddOnce(arrival);

        Section departure = m_Departures.PickRandom();

        if(m_DebugGeneration)
        {
            Debug.Log("Picked departure : " + departure.name, this);
        }

        sections.AddOnce(departure);

        for(int i = 0; i < toFill; ++i)
        {
            if(m_DebugGeneration)
            {
                Debug.Log("Filling pinches with empty to make total of " + m_TargetPinches + ".", this);
            }

            sections.Add(m_Empty);
        }

        // Spawn suppliers for all resources required by Useable in story.
        m_ResourceMap.Clear();
        // Rebuilding the map from every supplier gives each type a default before
        // GetResourceSupplier overwrites it with the chosen supplier's resource.
        m_ResourceSuppliers.ForEach(s => m_ResourceMap[s.m_Type] = s.m_Resource);

        List<Useable> useables = new List<Useable>();
        // The true argument includes inactive Useables. The list is scanned before supplier
        // sections are appended, so requirements of Useables inside suppliers are not collected.
        sections.ForEach(s => useables.AddRange(new List<Useable>(s.GetComponentsInChildren<Useable>(true))));

        List<Resource.Type> types = new List<Resource.Type>();
		useables.ForEach(u => u.m_Require.ForEach(r => types.AddOnce(r.m_ResourceType)));

        foreach(Resource.Type type in types)
        {
            Section section = GetResourceSupplier(type);

            if (section == null)
            {
                Debug.LogError("Could not find resource supplier for type : " + type.ToString());
            }
            else
            {
                sections.AddOnce(section);

                if (DeepSingleton<Storyteller>.Instance.m_DebugGeneration)
                {
                    Debug.Log("Picked resource supplier : " + section.name, this);
                }
            }
        }

        return sections;
    }

    public void StartRunning()
    {
		DeepSingleton<Storyteller>.Instance.Running = true;
		// Tick 1 points at the arc's first entry, index 0 in OnTickReached.
		DeepSingleton<Storyteller>.Instance.SetTick(1);
	}

	public bool OnTickReached()
	{
		if (!Running)
        {
			return false;
		}

		int puzzleSections = m_StoryArc.Where(s => s is PuzzleSection).Count();
		int index = GetTick() - 1;

		// Tick t weakens m_StoryArc[t-1], so tick 1 gives index 0. True comes back only when a
		// puzzle section was weakened; once the index reaches the puzzle count, the result is
		// false.
		if (index < puzzleSections)
		{
            PuzzleSection current = m_StoryArc[index] as PuzzleSection;

			if (current)
			{
                current.Weaken();

                if(m_DebugStory)
                {
                    Debug.Log("Section " + current.name + " weakened.");
                }

                return true;
			}
			else
			{
				Debug.LogWarning("Story arc section at index " + index + " is not a puzzle section.", gameObject);
			}
		}
        else if(m_DebugStory)
        {
            Debug.Log("Storyteller has finished all sections, waiting for calendar to end ...", gameObject);
        }

		return false;
	}

	public void SwitchLevel(string a_LevelName)
	{
		// An empty name means no switch has started; it is not cleared here, so later calls are
		// ignored, and the scene loads only from the fade's completion callback.
		if (m_NextLevelName == string.Empty)
		{
			m_NextLevelName = a_LevelName;

			Fade fade = Camera.main.GetComponent<Fade>();

			if (fade)
			{
				fade.FadeOut(OnSwitchLevel);
			}
		}
	}

	private void OnSwitchLevel()
	{
		SceneManager.LoadScene(m_NextLevelName);
	}
    
	private Section GetResourceSupplier(Resource.Type a_ResourceType)
    {
        // When PickRandomWhere gives null, this logs an error and returns null, and
        // GenerateStoryArc then logs its own error for that type.
        ResourceTypeSupplier supplier = m_ResourceSuppliers.PickRandomWhere(s => s.m_Type == a_ResourceType);

        if(supplier != null)
        {
            m_ResourceMap[supplier.m_Type] = supplier.m_Resource;
            return supplier.m_Supplier;
        }

        Debug.LogError("Could not find supplier for resource " + a_ResourceType);

        return null;
    }

    /// <summary>
    /// Returns null for a type that no supplier lists.
    /// </summary>
    public Resource ResourceFromType(Resource.Type a_ResourceType) => m_ResourceMap.ContainsKey(a_ResourceType) ? m_ResourceMap[a_ResourceType] : null; 
}

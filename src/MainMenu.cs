using System.Linq;
using UnityEngine;

public class MainMenu : Menu
{
	public string m_StartMultiEvent;
	public GameObject m_StartMultiTarget;

	public string m_StartSoloEvent;
	public GameObject m_StartSoloTarget;

	[SerializeField] protected MenuStartView m_MenuStartView;
	[SerializeField] private CopyTransform m_FollowCup;
	[SerializeField] private CopyTransform m_FollowPage1;
	[SerializeField] private CopyTransform m_FollowPage2;

	/// <summary>
	/// Selects multiplayer by default and attaches the cup and pages to character bones.
	/// </summary>
	public override void Initialize ()
	{
		base.Initialize ();

		// Start multiplayer by default
		DeepSingleton<GameState>.Instance.CoopType = CoopType.Multiplayer;

		// If Levelup on mainmenu exists set visible to joined characters
		if (m_MenuItems.Count > 0)
		{
			// The first item is assumed to be the level-up entry and is shown only when persistent
			// state exists.
			m_MenuItems.First ().IsVisible = DeepSingleton<GameState>.Instance.IsPersistence ();
		}

		if(Helpers.IsDemoMode)
		{
			// Hide certain menu options in Demo
			m_MenuItems.Where (m => m.HideInDemoMode).ToList ().ForEach (m => { m.IsVisible = false; });
		}

		// Attach the cup and pages to the characters' bones
		m_FollowCup.m_Target = Helpers.GetChildRecursive (MonoSingleton<Level>.Instance.GetCharacter (Identity.Albert).transform, "attach");
		// Characters Albert and Baxter must exist in the level or this throws.
		m_FollowPage1.m_Target = Helpers.GetChildRecursive (MonoSingleton<Level>.Instance.GetCharacter (Identity.Baxter).transform, "llarm");
		m_FollowPage2.m_Target = Helpers.GetChildRecursive (MonoSingleton<Level>.Instance.GetCharacter (Identity.Baxter).transform, "attach");

		// Base initialize runs a second time after the bones are attached.
		base.Initialize ();
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();

		// player quits (back button) ->
		// clears controller for character with that player id
		var characters = MonoSingleton<Level>.Instance.GetCharacters(Identity.All);
		foreach (var character in characters)
		{
			var controller = character.Controller;
			// Leaving clears that character's controller only when exactly one controller is
			// active.
			if (controller.BackDown (Separation.Individual) && DeepSingleton<Controls>.Instance.ActiveControllerCount == 1)
			{
				DeepSingleton<Controls>.Instance.SetController (character.m_Identity, DeepSingleton<Controls>.Instance.NullController);
			}
		}

		// No character has joined ->
		// deselect and show the start prompt
		bool hasJoined = characters.Exists (c => c.Controller.name != Controls.NullControllerName);
		if (!hasJoined)
		{
			// With nobody joined, nothing is selected and the start prompt is shown every frame.
			Selected = -1;
			m_MenuStartView.IsViewActive = true;
		}
	}

	public void StartSingleplayer()
	{
		DeepSingleton<GameState>.Instance.ClearPersistence (false);
		DeepSingleton<GameState>.Instance.CoopType = CoopType.Singleplayer;
		Events.Send(gameObject, m_StartSoloEvent, (m_StartSoloTarget) ? m_StartSoloTarget : gameObject);
		// Deactivating this view before analytics means the menu no longer updates after starting.
		IsViewActive = false;

		SendStartAnalytics ();
	}

	public void StartMultiplayer()
	{
		DeepSingleton<GameState>.Instance.ClearPersistence (false);
		DeepSingleton<GameState>.Instance.CoopType = CoopType.Multiplayer;
		Events.Send(gameObject, m_StartMultiEvent, (m_StartMultiTarget) ? m_StartMultiTarget : gameObject);
		IsViewActive = false;

		// Selected is read after the view is hidden; if it is -1 this indexing throws.
		m_MenuItems [Selected].SetSelected (false, Selected);

		SendStartAnalytics ();
	}

	private void SendStartAnalytics()
	{
		// Note which coop style users selected as eventID
		DeepSingleton<Analytics>.Instance.SendDesignMessage(Analytics.AssembleEventID(EventCategory.STORY, StoryCategory.COOP), DeepSingleton<GameState>.Instance.CoopType.ToString());

		// Analytics on settings menu configuration - character colors, language, spoken dialogue, subtitles
		DeepSingleton<Configuration>.Instance.SendAnalytics();

		if (Helpers.IsDemoMode)
		{
			// Demo start
			DeepSingleton<Analytics>.Instance.SendDesignMessage (Analytics.AssembleEventID (EventCategory.MARKETING, MarketingCategory.DEMO, DemoCategory.START));
		}
	}
}

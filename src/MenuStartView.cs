/*
 * A view layer that checks the level's characters on each update. Once any character's controller
 * is not the null controller, it selects the main menu's first item and deactivates itself.
 */
using UnityEngine;

public class MenuStartView : ViewLayer {

    [SerializeField]
    private MainMenu m_MainMenu;

	protected override void OnUpdate () {
		base.OnUpdate();
        System.Collections.Generic.List<Character> connected = MonoSingleton<Level>.Instance.GetCharacters(Identity.All);
        bool anyConnected = connected.Exists(c => c.Controller.name != Controls.NullControllerName);
        if (anyConnected) {
            m_MainMenu.Selected = 0;
            IsViewActive = false;
        }
	}
}

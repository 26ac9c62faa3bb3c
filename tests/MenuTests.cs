// Job 2 through the host's own scene registration: join the main menu, leave it, join again.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    [Fact]
    public void APlayerLeavesByTheBackKeyAndJoinsAgain()
    {
        using (new DataFolder())
        {
            Play.Boot("MenuReady");
            MainMenu menu = Object.FindObjectOfType<MainMenu>();
            Character albert = Level.Instance.GetCharacter(Identity.Albert);

            Play.Press(KeyCode.Space);
            Assert.Equal("KeyboardLeft", albert.Controller.name);
            // Q is the back key of the keyboard's left half: the last player leaves.
            Play.Press(KeyCode.Q);
            Assert.Equal(Controls.NullControllerName, albert.Controller.name);
            Assert.Equal(-1, menu.Selected);

            Play.Press(KeyCode.Space);
            Assert.Equal("KeyboardLeft", albert.Controller.name);
            Assert.Equal(0, menu.Selected);
            Play.Press(KeyCode.D);
            Assert.Equal(1, menu.Selected);
        }
    }

    /// <summary>
    /// A menu whose scroll time is zero: the pages reach their slots at once when a player joins
    /// and when the stick turns the page.
    /// </summary>
    [Fact]
    public void PagesOfAMenuWithoutScrollTimeReachTheirSlotsAtOnce()
    {
        using (new DataFolder())
        {
            Play.Boot("MenuReady");
            MainMenu menu = Object.FindObjectOfType<MainMenu>();
            Assets.Set(menu, "m_ScrollTime", Vector2.zero);
            MenuItem coop = menu.transform.Find("NewCoopGame").GetComponent<MenuItem>();

            Play.Press(KeyCode.Space);
            Assert.False(coop.IsAnimating);
            Assert.Equal(menu.transform.Find("Slot2").position, coop.transform.position);
            Play.Press(KeyCode.D);
            Assert.Equal(1, menu.Selected);
            Assert.False(coop.IsAnimating);
            Assert.Equal(menu.transform.Find("Slot1").position, coop.transform.position);
        }
    }

    /// <summary>
    /// Solo hold pages beside the main menu, one without a popup and one whose popup has only the
    /// single bar: holding the primary key for the hold time fills the bar and fires each page's
    /// selected event.
    /// </summary>
    [Fact]
    public void HoldingThePrimaryKeyOnASoloHoldPageFiresItsSelectedEvent()
    {
        using (new DataFolder())
        {
            Play.Boot("MenuReady");
            Play.Press(KeyCode.Space);

            GameObject root = new GameObject("Hold");
            root.SetActive(false);
            Menu menu = Assets.Carousel<Menu>(root, "Plain", "Single");
            int selected = 0;
            PopupMenuItem plain = HoldPage(root, "Plain", () => selected++);
            PopupMenuItem single = HoldPage(root, "Single", () => selected += 10);
            single.gameObject.AddComponent<PopupPoint>();
            Assets.Set(single, "m_Popup", single.GetComponent<PopupPoint>());
            root.SetActive(true);
            Popup popup = single.Popup.Popup;
            popup.m_AlbertProgress = popup.m_BaxterProgress = null;
            ViewManager.Instance.SwitchToView(menu);
            menu.Selected = 0;
            Engine.Seconds(0.6f);

            Play.Hold(2.2f, KeyCode.Space);
            Assert.Equal(1, selected);

            Play.Press(KeyCode.D);
            Engine.Seconds(0.6f);
            Input.SetKey(KeyCode.Space, true);
            Engine.Seconds(1f);
            Assert.InRange(popup.m_SingleProgress.GetValue(), 0.4f, 0.6f);
            Engine.Seconds(1.2f);
            Input.SetKey(KeyCode.Space, false);
            Engine.Frame();
            Assert.Equal(11, selected);
        }
    }

    /// <summary>
    /// Replaces the plain page the carousel made under a_Name with a solo hold page for Albert.
    /// </summary>
    static PopupMenuItem HoldPage(GameObject a_Menu, string a_Name, UnityAction a_Selected)
    {
        GameObject page = a_Menu.transform.Find(a_Name).gameObject;
        Object.DestroyImmediate(page.GetComponent<MenuItem>());
        PopupMenuItem item = page.AddComponent<PopupMenuItem>();
        Assets.Set(item, "m_Coop", false);
        Assets.Set(item, "m_Display", new List<ControllerDisplay> { new ControllerDisplay() { Identity = Identity.Albert } });
        UnityEvent selected = new UnityEvent();
        selected.AddListener(a_Selected);
        Assets.Set(item, "m_SelectedEvent", selected);
        return item;
    }
}

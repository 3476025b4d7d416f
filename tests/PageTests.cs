/*
 * Exercises the game's pages end to end: saving options, author carousel wrapping and axis input,
 * credits text, the card HUD queue, pause and game over, the extra page's login-bound button, the
 * sprite crossfade, quitting on Escape, debug options registration and the start-up login checks.
 * Tests open pages through Open, advance time with Frames, and read state through Get, Active and
 * Screen from the GameTest base. Some tests reset shared static state, such as the language or the
 * pause listener, so later tests start clean.
 */
using System.Collections.Generic;
using System.Linq;
using LORDEREL;
using Pearl;
using Pearl.Audio;
using Pearl.Events;
using Pearl.UI;
using SRDebugger.Internal;
using BRARODEX.Service;
using UnityEditor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PageTests : GameTest
{
    [Fact]
    public void OptionsAreSavedOnBack()
    {
        Open("Options");
        // The music slider opens at the mixer's current music volume, and changes to it and to the
        // language are not saved until the page is left.
        Assert.Equal(AudioManager.GetMixerVolume(ChannelDeafultEnum.Music, true), Get<PearlSlider>("MusicSlider").value);
        Get<PearlSlider>("MusicSlider").value = 0.3f;
        Get<PearlSwitchViewNative>("Language").Next();
        Assert.False(PlayerPrefs.HasKey("volumeMusic"));

        // Back writes both preferences and returns to the menu; one language step from English
        // gives Spanish.
        Get<OptionsPage>("Options").Back();
        Frames();

        Assert.Equal(0.3f, PlayerPrefs.GetFloat("volumeMusic"));
        Assert.Equal("Spanish", PlayerPrefs.GetString("language"));
        Assert.True(Active("Menu"));
        // Restores the language, which is shared static state, for later tests.
        LocalizationManager.Language = SystemLanguage.English;
    }

    [Fact]
    public void AuthorsWrapBothWaysAndTheArrowHighlightClears()
    {
        Open("Extra", "Authors");
        var authors = Get<AuthorWidgetManager>("Authors");
        Transform container = GameObject.Find("AuthorsContainer").transform;
        // Exactly one of the three author children is active; Single fails the test otherwise.
        int Shown() => Enumerable.Range(0, 3).Single(i => container.GetChild(i).gameObject.activeSelf);
        while (Shown() != 2) authors.NextAuthor();

        // From the last author, next wraps to the first, and previous wraps back to the last.
        authors.NextAuthor();
        Assert.Equal(0, Shown());
        authors.PreAuthor();
        Assert.Equal(2, Shown());

        Image left = Get<Image>("LeftArrow");
        // The pressed arrow turns orange and fades back to white after 0.4 seconds even with time
        // scale zero, so the highlight runs on unscaled time.
        Assert.Equal(new Color(1f, 0.8f, 0f), left.color);
        Time.timeScale = 0f;
        Frames(0.4f);
        Assert.Equal(Color.white, left.color);
    }

    [Fact]
    public void AxisAdvancesOneAuthorPerPushWhileHeld()
    {
        Open("Extra", "Authors");
        Transform container = GameObject.Find("AuthorsContainer").transform;
        int Shown() => Enumerable.Range(0, 3).Single(i => container.GetChild(i).gameObject.activeSelf);
        int start = Shown();
        // Holding the axis moves one author on the first push and another after 0.3 seconds in
        // total, so a held axis repeats at an interval; releasing it and pushing the other way
        // moves back within one short step.
        Input.SetAxis("Horizontal", 1f);
        Frames(0.1f);
        Assert.Equal((start + 1) % 3, Shown());
        Frames(0.2f);
        Assert.Equal((start + 2) % 3, Shown());
        Input.SetAxis("Horizontal", 0f);
        Frames(0.1f);
        Input.SetAxis("Horizontal", -1f);
        Frames(0.02f);
        Assert.Equal((start + 1) % 3, Shown());
    }

    [Fact]
    public void CreditsSetCategoriesApart()
    {
        Open("Extra", "Credits");
        // Each category name gets a size 40 bold heading, and categories are separated by blank
        // lines.
        Assert.Equal("\n<size=40><b>Art</b></size>\nArtist One\n\n\n<size=40><b>Music</b></size>\nArtist Two\n\n\n<size=40><b>Code</b></size>\nStudio Three\n",
            Get<TMPro.TMP_Text>("CreditsText").text);
    }

    [Fact]
    public void CardsHudShowsQueuedCardsOneAfterAnotherThenHides()
    {
        // Two obtained cards queue up: the first shows at once, the second after about five
        // seconds, and the HUD hides once both have shown.
        PearlEventsManager.CallEvent(LORDERELConstantStrings.cardObtain, PearlEventType.Normal, new CardsPage.CardInfo { name = "First" });
        PearlEventsManager.CallEvent(LORDERELConstantStrings.cardObtain, PearlEventType.Normal, new CardsPage.CardInfo { name = "Second" });
        Frames(0.1f);
        Assert.Contains("TitleCard \"First\"", Screen);
        Frames(5f);
        Assert.Contains("TitleCard \"Second\"", Screen);
        Frames(5f);
        Assert.False(Active("CardsHUD"));
    }

    [Fact]
    public void PauseResumeAndLeavingTheGameSetTimeScaleAndThePauseEvent()
    {
        // Records every Pause event argument, so the test can check that pausing raises true and
        // resuming raises false.
        var raised = new List<bool>();
        UnityEngine.Events.UnityAction<bool> onPause = raised.Add;
        PearlEventsManager.AddAction("Pause", onPause);
        Open("Play");

        Get<GenericPage>("Game").Pause(true);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Active("Pause"));
        Get<HUBPausePage>("Pause").Back();
        Frames();

        Assert.Equal(1f, Time.timeScale);
        Assert.True(Active("Game"));
        Assert.Equal(new[] { true, false }, raised);
        // Removes the listener so it does not outlive the test.
        PearlEventsManager.RemoveAction("Pause", onPause);

        // Returning to the menu and restarting from pause both reset time scale to 1, and pausing
        // still works after a game over and a new game.
        Get<GenericPage>("Game").Pause(true);
        Get<HUBPausePage>("Pause").ReturnMenu();
        Assert.Equal(1f, Time.timeScale);
        Open("Play");
        Get<GenericPage>("Game").Pause(true);
        Get<HUBPausePage>("Pause").Restart();
        Frames();
        Assert.Equal(1f, Time.timeScale);
        Get<SpecificLevelManager>("LevelManager").GameOver();
        Open("Menu", "Play");
        Get<GenericPage>("Game").Pause(true);
        Assert.True(Active("Pause"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void GameOverStopsTheAudio()
    {
        Open("Play");
        Get<SpecificLevelManager>("LevelManager").GameOver();
        Assert.False(Get<AudioSource>("Music").isPlaying);
        Assert.True(Active("GameOver"));
    }

    [Fact]
    public void ExtraPageCardsButtonFollowsTheLogin()
    {
        // The cards button stays disabled until a login succeeds, then turns interactive without
        // the page being reopened.
        Register("ana", false);
        UserManager.Logoff();
        Frames();
        Open("Extra");
        Assert.False(Get<Selectable>("CardsButton").interactable);
        WebManager.SendLogin(null, null, false, "ana", "pw-ana");
        Frames();
        Assert.True(Get<Selectable>("CardsButton").interactable);
    }

    [Fact]
    public void CrossfadeFinishesOnTheNewSprite()
    {
        Open("Play");
        var renderer = Get<SpriteRenderer>("Fade");
        // Pressing the inspector button named Circle starts the fade. Partway through, the
        // renderer is partly transparent; at the end it shows the circle sprite fully opaque while
        // the linked renderer is fully transparent.
        Assert.Contains("clicked [Circle]", InspectorWindow.Show("Circle", Get<AnimationFadeManager>("Fade")));
        Frames(1f);
        Assert.InRange(renderer.color.a, 0.01f, 0.99f);
        Frames(1.2f);
        Assert.Equal("circle", renderer.sprite.name);
        Assert.Equal(1f, renderer.color.a);
        Assert.Equal(0f, Get<SpriteRenderer>("linkedRenderer").color.a);
    }

    [Fact]
    public void EscapeQuits()
    {
        bool quit = false;
        System.Action onQuit = () => quit = true;
        // The handler is unhooked before asserting so it does not leak into other tests.
        Application.quitting += onQuit;
        Input.PressKey(KeyCode.Escape);
        Frames(0.02f);
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void SROptionsRegisterAtStartAndNotifyBothEventKinds()
    {
        // Runs the load-time initialisers so SROptions registers its current instance with the
        // options registry.
        PlayerLoop.RunInitializeOnLoadMethods(typeof(SROptions).Assembly);
        Assert.Contains(SROptions.Current, SRServiceManager.GetService<InternalOptionsRegistry>().Containers);
        var names = new List<string>();
        // Both the SROptions event and the INotifyPropertyChanged event receive one call each for
        // a single OnPropertyChanged.
        SROptions.Current.PropertyChanged += (sender, name) => names.Add(name);
        ((System.ComponentModel.INotifyPropertyChanged)SROptions.Current).PropertyChanged += (sender, e) => names.Add(e.PropertyName);
        SROptions.Current.OnPropertyChanged("Volume");
        Assert.Equal(new[] { "Volume", "Volume" }, names);
    }

    [Fact]
    public void ConditionTasksGuardTheLoginPageAtStart()
    {
        // The login page is active at start. After a registration and a fresh build with
        // useAccount off, the user account check fails and the Bramedex accounts check passes, so
        // start-up goes to the menu.
        Assert.True(Active("LoginPage"));
        Register("alice");
        PlayerLoop.Reset();
        GameScene.Build(Server.Address);
        PlayerLoop.SetField(Object.FindObjectOfType<UserManager>(), "useAccount", false);
        Assert.False(new UserAccountCheck().Check());
        Assert.True(new BramedexAccountsCheck().Check());
        Frames();
        Assert.True(Active("Menu"));
        Assert.False(Active("LoginPage"));
        // Reopening the hidden login page by hand does not log anyone in.
        Object.FindObjectsOfType<LoginSystemPage>(true).First(page => page.name == "LoginPage").gameObject.SetActive(true);
        Frames();
        Assert.False(UserManager.IsLogged);
        // Turning useBramedexAccounts off makes that check fail too.
        PlayerLoop.SetField(Object.FindObjectOfType<SpecificGameManager>(), "useBramedexAccounts", false);
        Assert.False(new BramedexAccountsCheck().Check());
    }
}

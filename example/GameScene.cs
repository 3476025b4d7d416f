// The host's part: the game's scene, built in code as the scene file would hold it, with the serialized fields set.
using System;
using System.Linq;
using System.Reflection;
using LORDEREL;
using NodeCanvas.Framework;
using Pearl;
using Pearl.Ink;
using Pearl.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Pearl.GameManager;

public static class GameScene
{
    /// <summary>
    /// Every scene object is built here; parent?.transform is null for a null parent, which leaves
    /// the object at the root.
    /// </summary>
    private static GameObject Obj(string name, GameObject parent, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.SetParent(parent?.transform);
        return go;
    }

    private static T Add<T>(string name, GameObject parent = null) where T : Component => Obj(name, parent, typeof(T)).GetComponent<T>();

    /// <summary>
    /// Returns what PlayerLoop.SetField returns, typed as T, so creation and field setting nest in
    /// one expression; the field is matched by its name string, so a misspelt name does not match.
    /// </summary>
    private static T Set<T>(T target, string field, object value) => PlayerLoop.SetField(target, field, value);

    /// <summary>
    /// Returns the same object, so deactivation can wrap creation inline.
    /// </summary>
    private static GameObject Inactive(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    private static TMP_Text Text(string name, GameObject parent, string text)
    {
        var label = Add<TextMeshProUGUI>(name, parent);
        label.SetText(text);
        return label;
    }

    /// <summary>
    /// TextMeshProUGUI and TextManager sit on one object, and only the TextManager's "text" field
    /// is set; placeholders such as {user} stay as written.
    /// </summary>
    private static TextManager TextManager(string name, GameObject parent, string text) =>
        Set(Obj(name, parent, typeof(TextMeshProUGUI), typeof(TextManager)).GetComponent<TextManager>(), "text", text);

    private static T Button<T>(string name, GameObject parent, string label) where T : Selectable
    {
        // Each button carries its own TextMeshProUGUI on the same object rather than on a child
        // label, and the label is read back through the TMP_Text base type.
        var button = Obj(name, parent, typeof(T), typeof(TextMeshProUGUI));
        button.GetComponent<TMP_Text>().SetText(label);
        return button.GetComponent<T>();
    }

    private static Button Button(string name, GameObject parent, string label) => Button<Button>(name, parent, label);

    public static Sprite Sprite(string name)
    {
        // Every sprite is a blank 1x1 texture with a centred pivot, so only the name, such as
        // "locked" or "square", tells them apart.
        Sprite sprite = UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    private static SetterFocus SubPage(string name, GameObject parent, params string[] children)
    {
        var sub = Add<SetterFocus>(name, parent);
        // Labels come from the child names: "IDField" becomes "ID:", "PasswordField" becomes
        // "Password:", and "SendLoginButton" becomes "SendLogin".
        foreach (string child in children) Button(child, sub.gameObject, child.Replace("Field", ":").Replace("Button", ""));
        // Sub-pages start hidden.
        Inactive(sub.gameObject);
        return sub;
    }

    private static GameObject LoginPage(string name, int loginType)
    {
        var page = Add<LoginSystemPage>(name);
        // loginType is set through reflection, and Enum.ToObject turns the int into the field's
        // enum type by numeric value; if the field is not found, GetField returns null and
        // SetValue throws NullReferenceException.
        FieldInfo type = typeof(LoginSystemPage).GetField("loginType", BindingFlags.Instance | BindingFlags.NonPublic);
        type.SetValue(page, Enum.ToObject(type.FieldType, loginType));
        // Welcome holds both button groups: offline for logging in or registering, online for
        // logging off or deleting the account.
        GameObject welcome = Obj("Welcome", page.gameObject), offline = Obj("ButtonsOffline", welcome), online = Obj("ButtonsOnline", welcome);
        Button("LoginButton", offline, "Log in");
        Button("RegisterButton", offline, "Register");
        Button("LogoffButton", online, "Log off");
        Button("DeleteButton", online, "Delete account");
        Set(page, "confirmEmailIndex", new StoryIndex { story = "LORDEREL", index = "confirmEmail" });
        Set(page, "welcomePage", welcome);
        Set(page, "textWidget", Text("TextWidget", welcome, "Log in to keep the cards you earn").gameObject);
        Set(page, "buttonsOffline", offline);
        Set(page, "buttonsOnline", online);
        Set(page, "loginPage", SubPage("Login", page.gameObject, "IDField", "PasswordField", "SendLoginButton", "LostPasswordButton"));
        Set(page, "registerPage", SubPage("Register", page.gameObject, "NicknameField", "EmailField", "PasswordField", "SendRegisterButton"));
        Set(page, "passwordPage", SubPage("LostPassword", page.gameObject, "EmailField", "SendLostPasswordButton"));
        Set(page, "loginFilter", Obj("LoginFilter", page.gameObject));
        Set(page, "navbar", Text("Navbar", page.gameObject, "Account").gameObject);
        return page.gameObject;
    }

    public static void Build(string serverAddress)
    {
        // Paired with EndLoading at the end of Build; everything in between is created inside that
        // span.
        PlayerLoop.BeginLoading();
        var manager = Add<SpecificGameManager>("GameManager");
        Add<UserManager>("UserManager");
        Set(Add<CardsSpecificManager>("CardsManager"), "numberCardPee", 2);
        Add<EventSystem>("EventSystem");
        Add<QuitGameOnKeypress>("QuitGame");
        var music = Add<AudioSource>("Music");
        music.clip = new AudioClip { name = "theme" };
        music.Play();

        var hud = Add<CardsHUDWidget>("CardsHUD");
        Set(hud, "imageCard", Add<Image>("ImageCard", hud.gameObject));
        Set(hud, "titleCard", TextManager("TitleCard", hud.gameObject, ""));

        // The two LoginSystemPage objects differ only in loginType, 0 and 1, and both start
        // hidden; they become the "Login" and "Account" pages below.
        GameObject login = Inactive(LoginPage("LoginPage", 0)), account = Inactive(LoginPage("AccountPage", 1));

        var menu = Add<HUBMenuPage>("Menu");
        var start = Button<PearlButton>("StartButton", menu.gameObject, "Play");
        Set(menu, "startButton", start);
        // The start button is both the start action and the first object to receive focus.
        Set(menu, "firstObjectFocusable", start);
        Set(menu, "continueButton", Button<PearlButton>("ContinueButton", menu.gameObject, "Continue"));
        Set(menu, "optionsButton", Button<PearlButton>("OptionsButton", menu.gameObject, "Options"));
        // extraButton is handed the GameObject, not the component, unlike the PearlButton fields
        // around it.
        Set(menu, "extraButton", Button("ExtraButton", menu.gameObject, "Extra").gameObject);
        Set(menu, "quitButton", Button<PearlButton>("QuitButton", menu.gameObject, "Quit (Escape)"));
        TextManager("UserText", menu.gameObject, "Player: {user} ({patreonStatus})");
        Inactive(menu.gameObject);

        var extra = Add<ExtraPage>("Extra");
        // A PearlSelectableManager is added to the Cards button's object, and that new component
        // is what gets stored.
        Set(extra, "cardsButton", Button("CardsButton", extra.gameObject, "Cards").gameObject.AddComponent<PearlSelectableManager>());
        foreach (string button in new[] { "Authors", "Credits", "Patreon", "Account" }) Button(button + "Button", extra.gameObject, button);
        Inactive(extra.gameObject);

        var cards = Add<CardsPage>("Cards");
        foreach (string filter in new[] { "All", "Specific", "General" }) Button(filter + "Button", cards.gameObject, filter);
        GameObject container = Obj("Container", cards.gameObject);
        for (int i = 1; i <= 3; i++)
        {
            // Each of the three card widgets gets its own Image as imageContainer and the "locked"
            // sprite as nullImage.
            var widget = Obj("Card" + i, container, typeof(CardWidget), typeof(Image)).GetComponent<CardWidget>();
            Set(widget, "nullImage", Sprite("locked"));
            Set(widget, "imageContainer", widget.GetComponent<Image>());
            Set(widget, "title", Text("Title", widget.gameObject, ""));
            // "descripton" and "bigDescriptonContainer" are spelt as the fields are named; Set
            // matches by string, so the spelling must match exactly.
            Set(widget, "descripton", Text("Description", widget.gameObject, ""));
            Set(widget, "buttonUI", Button("ViewButton", widget.gameObject, "View").gameObject);
        }
        Set(cards, "containerCards", container.transform);
        Set(cards, "leftArrow", Button("LeftArrow", cards.gameObject, "<").gameObject);
        Set(cards, "rightArrow", Button("RightArrow", cards.gameObject, ">").gameObject);
        GameObject big = Obj("BigDescription", cards.gameObject, typeof(Scrollbar));
        TextManager("LongText", big, "");
        Button("CloseButton", big, "Close");
        Set(cards, "bigDescriptonContainer", Inactive(big));
        Inactive(cards.gameObject);

        var patreon = Add<PatreonPage>("Patreon");
        Button("PatreonLink", patreon.gameObject, "Open Patreon");
        Set(patreon, "patreonCodeButton", Button("PatreonCodeButton", patreon.gameObject, "I have a code").gameObject.AddComponent<PearlSelectableManager>());
        Set(patreon, "patreonCodeFocus", SubPage("PatreonCodeUI", patreon.gameObject, "CodeField", "SendCodeButton"));
        Inactive(patreon.gameObject);

        var options = Add<OptionsPage>("Options");
        Set(options, "musicSlider", Add<PearlSlider>("MusicSlider", options.gameObject));
        Set(options, "effectsSlider", Add<PearlSlider>("EffectsSlider", options.gameObject));
        Set(options, "voiceSlider", Add<PearlSlider>("VoiceSlider", options.gameObject));
        var language = Button<PearlSwitchViewNative>("Language", options.gameObject, LocalizationManager.Language.ToString());
        Set(language, "values", new[] { "English", "Spanish" });
        Set(language, "index", (int)LocalizationManager.Language);
        Set(options, "languageSwitch", language);
        Inactive(options.gameObject);

        // The Authors and Credits pages are plain objects carrying GenericPage plus their widget,
        // rather than a page type of their own.
        GameObject authors = Obj("Authors", null, typeof(GenericPage), typeof(AuthorWidgetManager));
        GameObject authorsContainer = Obj("AuthorsContainer", authors);
        Text("Author1", authorsContainer, "Art: <link=ixleria>Artist One</link> <link=@ixleria>@artist.one</link>");
        Text("Author2", authorsContainer, "Music: <link=BelradorYT>Artist Two</link> <link=BelradorFB>on Facebook</link>");
        Text("Author3", authorsContainer, "Made by <link=MonolithSite>Studio Three</link> <link=MonolithTwitter>on Twitter</link>");
        var author = authors.GetComponent<AuthorWidgetManager>();
        Set(author, "authorsContainers", authorsContainer.transform);
        // A fresh AxisUtility reads the default "Horizontal" axis.
        Set(author, "axisUtility", new AxisUtility());
        // The selected author is tinted (1, 0.8, 0), and deselected ones are white.
        Set(author, "colorSelect", new Color(1f, 0.8f, 0f));
        Set(author, "colorDeselect", Color.white);
        Set(author, "leftButtonImage", Add<Image>("LeftArrow", authors));
        Set(author, "rightButtonImage", Add<Image>("RightArrow", authors));
        Inactive(authors);

        GameObject credits = Obj("Credits", null, typeof(GenericPage), typeof(CreditsScrollWidget));
        Set(credits.GetComponent<CreditsScrollWidget>(), "textManager", TextManager("CreditsText", credits, ""));
        // Through InsertTextData, this data turns a category "Art" into
        // "<size=40><b>Art</b></size>".
        Set(credits.GetComponent<CreditsScrollWidget>(), "textCategoryData", new TextData { bold = true, size = 40 });
        // Entries alternate: a category marked isCategory, then one name under it.
        Set(credits.GetComponent<CreditsScrollWidget>(), "creditsInfo", new[]
        {
            new CreditsScrollWidget.CreditInfo { isCategory = true, name = "Art" }, new CreditsScrollWidget.CreditInfo { name = "Artist One" },
            new CreditsScrollWidget.CreditInfo { isCategory = true, name = "Music" }, new CreditsScrollWidget.CreditInfo { name = "Artist Two" },
            new CreditsScrollWidget.CreditInfo { isCategory = true, name = "Code" }, new CreditsScrollWidget.CreditInfo { name = "Studio Three" },
        });
        Inactive(credits);

        GameObject game = Obj("Game", null, typeof(GenericPage));
        GameObject fade = Obj("Fade", game, typeof(SpriteRenderer), typeof(AnimationFadeManager));
        fade.GetComponent<SpriteRenderer>().sprite = Sprite("square");
        // The renderer's sprite and the dictionary's "square" are two separate sprite objects that
        // share a name.
        Set(fade.GetComponent<AnimationFadeManager>(), "spritesDictionary", new StringSpriteDictionary { ["square"] = Sprite("square"), ["circle"] = Sprite("circle") });
        Button("PauseButton", game, "Pause");
        Add<SpecificLevelManager>("LevelManager", game);
        Inactive(game);

        var pause = Add<HUBPausePage>("Pause");
        Button("ResumeButton", pause.gameObject, "Resume");
        Button("ReturnMenuButton", pause.gameObject, "Menu");
        // The pause page gets its own QuestionChoiseUIManager child.
        Set(pause, "questionManager", Add<QuestionChoiseUIManager>("Question", pause.gameObject));
        Inactive(pause.gameObject);
        // GameOver starts as a text object and receives GenericPage afterwards, unlike the pages
        // built with their components at construction.
        GameObject gameOver = Inactive(Text("GameOver", null, "Game over").gameObject);
        gameOver.AddComponent<GenericPage>();

        var storage = ScriptableObject.CreateInstance<SpecificStorageScriptableObject>();
        // "LORDEREL" is the same string used as the story in StoryIndex and as the table in
        // GenerateQuestionarieUI.
        Set(manager, "nameGame", "LORDEREL");
        // Build's only parameter ends up in this field.
        Set(manager, "serverAddress", serverAddress);
        Set(manager, "storageSettings", storage);
        // Page names are the strings the transitions refer to; "Init" has a null page object.
        Set(manager, "pages", new[] { ("Init", null), ("Login", login), ("Account", account), ("Menu", menu.gameObject), ("Extra", extra.gameObject), ("Cards", cards.gameObject),
                ("Patreon", patreon.gameObject), ("Options", options.gameObject), ("Authors", authors), ("Credits", credits), ("Game", game), ("Pause", pause.gameObject), ("GameOver", gameOver) }
            .Select(p => new PageState { name = p.Item1, page = p.Item2 }).ToArray());
        // Init has two outgoing transitions with the same empty label: one to Login carrying two
        // condition tasks, one to Menu carrying none. Pause returns to Game through both
        // "PauseToPreGame" and "Restart".
        Set(manager, "transitions", new[]
        {
            T("Init", "", "Login", new BramedexAccountsCheck(), new UserAccountCheck()), T("Init", "", "Menu"), T("Login", "", "Menu"),
            T("Menu", "Play", "Game"), T("Menu", "Extra", "Extra"), T("Menu", "Options", "Options"), T("Options", "Back", "Menu"), T("Extra", "Back", "Menu"),
            T("Extra", "Cards", "Cards"), T("Extra", "Authors", "Authors"), T("Extra", "Credits", "Credits"), T("Extra", "Patreon", "Patreon"), T("Extra", "Account", "Account"),
            T("Cards", "Back", "Extra"), T("Authors", "Back", "Extra"), T("Credits", "Back", "Extra"), T("Patreon", "Back", "Extra"), T("Account", "Back", "Extra"),
            T("Game", "Pause", "Pause"), T("Pause", "PauseToPreGame", "Game"), T("Pause", "Menu", "Menu"), T("Pause", "Restart", "Game"),
            T("Game", "GameOver", "GameOver"), T("Game", "Menu", "Menu"), T("GameOver", "Menu", "Menu"),
        });
        PlayerLoop.EndLoading();
    }

    /// <summary>
    /// With no conditions passed, params gives an empty array rather than null.
    /// </summary>
    private static Transition T(string from, string label, string to, params ConditionTask[] conditions) =>
        new Transition { from = from, label = label, to = to, conditions = conditions };
}

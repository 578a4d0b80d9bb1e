/*
 * Checks the menu-side parts of the game. The letter printer lays out one sprite letter per
 * character, centres and shrinks long messages, wraps them into rows, and fades with a wobble. The
 * chapter click area forwards pointer events to optional callbacks, and GameConfig is a single
 * persistent object holding the full version flag and a state machine whose Escape key runs
 * per-state back actions. Unlocking or forgetting the full version saves the flag, reloads a
 * scene, switches the messaging topic and logs. Objects are made with LevelScene.Make and time is
 * advanced with the Engine harness.
 */
using Fabric.Crashlytics;
using Firebase.Messaging;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Activating the object runs GameConfig's startup, where it reads the saved full flag, as the
    /// test that saves Full before calling this shows.
    /// </summary>
    static GameObject Config()
    {
        GameObject go = LevelScene.Make("GameConfig", null, typeof(GameConfig));
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// The fades change the CanvasRenderer alpha, so that is read rather than the Image colour.
    /// </summary>
    static float Alpha(Letter l) => l.img.canvasRenderer.GetAlpha();

    [Fact]
    public void PrinterCentresFadesWobblesAndRemovesTheMessage()
    {
        LevelScene scene = LevelScene.Build();
        Engine.Frame();
        LetterPrinter printer = scene.Shower.printer;
        // For ten characters spaced 50 apart the start is at -10 * 50 / 2 = -250, and the second
        // letter sits at -200.
        printer.CreateMessage("First jump", true);
        Letter f = printer.letters[0], space = printer.letters[5];
        Assert.Equal(new Vector2(-250, 0), printer.start.anchoredPosition);
        Assert.Equal(-200, printer.letters[1].pos.x);
        Assert.Equal("I", printer.letters[1].img.sprite.name);
        Assert.Equal(new Vector2(800, 1200), f.overSized);
        // A space gets no sprite and stays at alpha 0 while the letters fade in within 0.2 s.
        Assert.Null(space.img.sprite);
        Engine.Run(0.2f);
        Assert.Equal(1, Alpha(f));
        Assert.Equal(0, Alpha(space));

        // With time frozen the letters still wobble, staying within 3 units of 0 on y and never
        // moving on x.
        Time.timeScale = 0;
        float y = f.rect.anchoredPosition.y;
        Engine.Run(0.1f);
        Assert.NotEqual(y, f.rect.anchoredPosition.y);
        Assert.InRange(f.rect.anchoredPosition.y, -3, 3);
        Assert.Equal(-250, f.rect.anchoredPosition.x);

        // The message fades out over about half a second, keeping its sprites, and the wobble
        // stops once it is gone.
        printer.RemoveMessage();
        Engine.Run(0.25f);
        Assert.InRange(Alpha(f), 0.1f, 0.9f);
        Engine.Run(0.3f);
        Assert.Equal(0, Alpha(f));
        Assert.Equal("F", f.img.sprite.name);
        float still = f.rect.anchoredPosition.y;
        Engine.Run(0.1f);
        Assert.Equal(still, f.rect.anchoredPosition.y);
    }

    [Fact]
    public void LongMessagesShrinkAndNewMessageSwapsAtOnce()
    {
        LetterPrinter printer = LevelScene.Build().Shower.printer;
        Engine.Frame();
        printer.CreateMessage("ABCDEFGHIJKLMNOPQRSTUVWXYZ", false);
        // Twenty-six letters are scaled to 0.9, which shrinks the spacing from 50 to 45, so the
        // start is -26 * 45 / 2 = -585.
        Assert.Equal(0.9f, printer.letters[0].transform.localScale.x, 4);
        Assert.Equal(45, printer.distance, 3);
        Assert.Equal(-585, printer.start.anchoredPosition.x, 2);
        Assert.Equal(-585, printer.letters[0].rect.anchoredPosition.x, 2);

        // A second long message scales to 0.84 and spacing 50 * 0.84 = 42.
        printer.NewMessage("ABCDEFGHIJKLMNOPQRSTUVWXYZ", false);
        Assert.Equal(0.84f, printer.letters[31].transform.localScale.x, 4);
        Assert.Equal(42, printer.distance, 3);
        // NewMessage shows the letters at full alpha at once, and clears sprite and alpha from
        // slots beyond the message.
        printer.NewMessage("ODIN", false);
        Assert.Equal(1, Alpha(printer.letters[0]));
        Assert.Equal("O", printer.letters[0].img.sprite.name);
        Assert.Null(printer.letters[4].img.sprite);
        Assert.Equal(0, Alpha(printer.letters[4]));

        // Clears every slot's sprite and sets its alpha to 0.
        printer.RemoveLetterSprites();
        Assert.Null(printer.letters[0].img.sprite);
        Assert.Equal(0, Alpha(printer.letters[0]));
    }

    [Fact]
    public void RowsWrapAtTheFirstSpaceAfterLettersBeforeWrap()
    {
        LevelScene scene = LevelScene.Build();
        // The printer is built by hand: a start anchor, two row objects, spacing 50, wrapping
        // after 4 letters and twelve letter holders.
        GameObject p = LevelScene.Make("Rows", scene.Shower.gameObject, typeof(RectTransform), typeof(LetterPrinter));
        LetterPrinter rows = p.GetComponent<LetterPrinter>();
        rows.start = (RectTransform)LevelScene.Make("Start", p, typeof(RectTransform)).transform;
        rows.rowOne = LevelScene.Make("Row1", p);
        rows.rowTwo = LevelScene.Make("Row2", p);
        rows.distance = 50;
        rows.UseRows = rows.WrapToNewRow = true;
        rows.lettersBeforeWrap = 4;
        for (int i = 0; i < 12; i++)
        {
            LevelScene.Make("Letter", LevelScene.Make("Holder", p, typeof(RectTransform)), typeof(RectTransform), typeof(Image), typeof(Letter));
        }
        Engine.Frame();
        // Eight characters land in row one and three in row two, with the ninth letter's holder
        // moved under row two.
        rows.CreateMessage("ABCD EFG HI", false);
        Assert.Equal(-150, rows.start.anchoredPosition.x);
        Assert.Equal(8, rows.rowOne.transform.childCount);
        Assert.Equal(3, rows.rowTwo.transform.childCount);
        Assert.Same(rows.letters[8].transform.parent, rows.rowTwo.transform.GetChild(0));

        // This message has no space to wrap at, so row two is emptied and the moved holder goes
        // back under the printer.
        rows.CreateMessage("ABCDEFGH", false);
        Assert.Equal(8, rows.rowOne.transform.childCount);
        Assert.Equal(0, rows.rowTwo.transform.childCount);
        Assert.Same(p.transform, rows.letters[8].transform.parent.parent);
    }

    [Fact]
    public void ChapterClickAreaRunsEachSetActionAndSkipsUnsetOnes()
    {
        ChapterClickArea area = new GameObject("Chapter", typeof(ChapterClickArea)).GetComponent<ChapterClickArea>();
        string log = "";
        PointerEventData e = new PointerEventData(null);
        // The five slots map to pointer down, click, drag, pointer up and begin drag, as the log
        // dgc then bu traces.
        area.SetUp(() => log += "d", null, () => log += "c", null, () => log += "g");
        for (int i = 0; i < 2; i++)
        {
            area.OnPointerDown(e);
            area.OnBeginDrag(e);
            area.OnDrag(e);
            area.OnPointerUp(e);
            area.OnPointerClick(e);
            // A second SetUp replaces every action, including clearing the earlier ones to null,
            // so d, g and c are not logged again.
            area.SetUp(null, () => log += "u", null, () => log += "b", null);
        }
        Assert.Equal("dgcbu", log);
    }

    [Fact]
    public void ValhallaOpensTheAchievementScreenAndEscapeReturns()
    {
        Config();
        GameObject canvas = LevelScene.Make("Canvas", null, typeof(AchievementCanvas));
        GameObject screen = LevelScene.Make("Achievement Screen", canvas, typeof(RectTransform), typeof(AchievementScreen), typeof(ResetValhallaScreen));
        screen.SetActive(false);
        canvas.SetActive(true);
        ValhallaButton button = new GameObject("Valhalla", typeof(ValhallaButton)).GetComponent<ValhallaButton>();
        // From either state the button opens the screen and enters Achievements, and Escape closes
        // it and restores the earlier state.
        foreach (GameState from in new[] { GameState.LevelSelect, GameState.MainScreen })
        {
            GameConfig.SetState(from);
            button.Pressed();
            Assert.True(screen.activeSelf);
            Assert.Equal(GameState.Achievements, GameConfig.state);
            Engine.PressKey(KeyCode.Escape);
            Engine.Frame();
            Assert.False(screen.activeSelf);
            Assert.Equal(from, GameConfig.state);
        }

        ResetValhallaScreen reset = screen.GetComponent<ResetValhallaScreen>();
        reset.rect = (RectTransform)screen.transform;
        reset.pos = new Vector3(0, 40);
        reset.rect.anchoredPosition = new Vector2(300, -900);
        // ResetValhalla moves the rect back to the stored pos.
        reset.ResetValhalla();
        Assert.Equal(new Vector2(0, 40), reset.rect.anchoredPosition);
    }

    [Fact]
    public void GameConfigStartsFullWhenSavedAndStaysOneAcrossScenes()
    {
        PlayerPrefs.SetInt("Full", 1);
        GameObject first = Config();
        Assert.True(GameConfig.IsFullVersion);
        // The second GameConfig is destroyed by the scene load while the first survives it, so
        // only one stays.
        GameObject second = Config();
        SceneManager.LoadScene("Menu");
        Engine.Frame();
        Assert.True(first != null);
        Assert.True(second == null);

        PlayerPrefs.SetInt("Full", 0);
        Config();
        Assert.False(GameConfig.IsFullVersion);
        // FakeFull makes the game full even though the saved flag is 0.
        GameConfig.FakeFull = true;
        Config();
        Assert.True(GameConfig.IsFullVersion);
    }

    [Fact]
    public void UnlockAndForgetSaveReloadSwitchTopicAndLog()
    {
        int loads = 0;
        UnityEngine.Events.UnityAction<Scene, LoadSceneMode> count = (s, m) => loads++;
        SceneManager.sceneLoaded += count;
        // Unlocking reloads a scene once, subscribes only to the full topic and logs the product
        // name.
        GameConfig.UnlockFullVersion("full_game");
        Engine.Frame();
        Assert.Equal(1, loads);
        Assert.True(GameConfig.IsFullVersion);
        Assert.Equal(new[] { "full" }, FirebaseMessaging.SubscribedTopics);
        Assert.Contains("ProcessPurchase: PASS. Product: 'full_game'", Crashlytics.Logs);
        Engine.Reset();
        // The flag is still 1 after the harness resets, so it was written to PlayerPrefs.
        Assert.Equal(1, PlayerPrefs.GetInt("Full"));

        SceneManager.sceneLoaded += count;
        GameConfig.ForgotAboutFullVersion();
        Engine.Frame();
        Assert.Equal(2, loads);
        Assert.False(GameConfig.IsFullVersion);
        Assert.Equal(new[] { "free" }, FirebaseMessaging.SubscribedTopics);
        Assert.Contains("Removing Full Version", Crashlytics.Logs);
        Engine.Reset();
        Assert.Equal(0, PlayerPrefs.GetInt("Full", 1));
    }

    [Fact]
    public void EscapeRunsOnlyTheCurrentStatesBackAction()
    {
        Config();
        string log = "";
        // Each state keeps one back action; Escape in Buy runs nothing because none was registered
        // for it.
        GameConfig.SetupBackButton(GameState.Options, () => log += "o");
        GameConfig.SetupBackButton(GameState.Credits, () => log += "c");
        GameConfig.SetState(GameState.Options);
        Engine.Frame();
        foreach (GameState state in new[] { GameState.Options, GameState.Buy })
        {
            GameConfig.SetState(state);
            Engine.PressKey(KeyCode.Escape);
            Engine.Frame();
        }
        // Registering Options again replaces its action, so the second press logs n instead of o.
        GameConfig.SetupBackButton(GameState.Options, () => log += "n");
        GameConfig.SetState(GameState.Options);
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal("on", log);
    }

    [Fact]
    public void ScreenScriptsFadeInShowTheVersionHideOnlyOnAndroidAndKeepAwake()
    {
        GameObject logo = LevelScene.Make("Logo", null, typeof(RectTransform), typeof(Image), typeof(startFaded));
        // The logo starts invisible so startFaded can be seen fading it in, half way at 0.25 s and
        // fully by 0.55 s.
        logo.GetComponent<Image>().canvasRenderer.SetAlpha(0);
        GameObject version = LevelScene.Make("Version", null, typeof(RectTransform), typeof(Text), typeof(RuntimeVersionInfo));
        version.GetComponent<RuntimeVersionInfo>().VersionText = version.GetComponent<Text>();
        GameObject share = LevelScene.Make("Share", null, typeof(HideOnAndroid));
        foreach (GameObject go in new[] { logo, version, share })
        {
            go.SetActive(true);
        }
        Config();
        GameConfig.BlockScreenOff();
        Engine.Run(0.25f);
        Assert.InRange(logo.GetComponent<Image>().canvasRenderer.GetAlpha(), 0.3f, 0.7f);
        Assert.Equal(" v.1.0", version.GetComponent<Text>().text);
        // The share object stays active, so HideOnAndroid does not treat this run as Android.
        Assert.True(share.activeSelf);
        // BlockScreenOff stops the screen from sleeping, sets the frame rate to 100 and logs it.
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Equal(100, Application.targetFrameRate);
        Assert.Contains("FPS: 100", Crashlytics.Logs);
        Engine.Run(0.3f);
        Assert.Equal(1, logo.GetComponent<Image>().canvasRenderer.GetAlpha());
    }
}

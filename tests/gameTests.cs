/*
 * Drives the game as typed commands through gameHost.run, then checks the scene name, shown texts,
 * images, animator flags, PlayerPrefs tables and ranking rows. PlayerPrefs, the loader's boards,
 * the scripts' statics and the one Engine all outlive gameHost.begin, so tests that depend on
 * prefs set them first and run one at a time. play starts on the title, takes toGame to gameScene
 * and ends the game, which leaves the engine on GameOver.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts keep static state and the engine is one per process.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class gameTests
{
    /// <summary>
    /// The path from the title to gameScene; "end" is taken only there, so play and the escape test
    /// depend on it arriving.
    /// </summary>
    static readonly string[] toGame = { "OnClickOyagime", "wait 1", "OnClick", "wait 4" };

    static void run (params string[] commands)
    {
        // gameHost.run returns null for each command it knows and an "unknown command" text
        // otherwise, so a mistyped command fails here.
        foreach (string c in commands) Assert.Null (gameHost.run (c));
    }

    /// <summary>
    /// Searches only the current scene's list, inactive objects included, since a scene load starts
    /// a new list; First throws when the name is absent.
    /// </summary>
    static GameObject obj (string name) { return Engine.sceneObjects ().First (o => o.name == name); }

    /// <summary>
    /// Reads the object's first Text only.
    /// </summary>
    static string text (string name) { return obj (name).GetComponent<Text> ().text; }

    static bool on (string name) { return obj (name).GetComponent<Image> ().enabled; }

    /// <summary>
    /// The loader deactivates the rows of its last showing, so only the board last shown in this
    /// scene is listed.
    /// </summary>
    static string[] rows () { return Engine.sceneObjects ().Where (o => o.activeSelf && o.name == "ranking").Select (o => o.GetComponent<naichilab.RankingNode> ().ScoreText.text).ToArray (); }

    static string[] stages () { return Engine.sceneObjects ().Where (o => o.activeSelf && o.name.StartsWith ("stage")).Select (o => o.name).ToArray (); }

    /// <summary>
    /// Keys table + "1".."5", best first; "" is the 8-match table and "3" the 3-match one.
    /// </summary>
    static void setTable (string table, params int[] scores)
    {
        for (int i = 0; i < 5; i++) PlayerPrefs.SetInt (table + (i + 1), scores[i]);
    }

    /// <summary>
    /// -1 marks a missing key, so it can't be mistaken for a stored 0.
    /// </summary>
    static int[] table (string table) { return Enumerable.Range (1, 5).Select (i => PlayerPrefs.GetInt (table + i, -1)).ToArray (); }

    static void play (int you, int usa)
    {
        gameHost.begin ();
        run (toGame);
        run ("end " + you + " " + usa);
    }

    [Fact]
    public void titleOrbitsAndBackgroundScrollsAndJumpsBack ()
    {
        gameHost.begin ();
        run ("wait 2");
        // 90 degrees about (640, 0, -160) from (640, 360, 0).
        Vector3 title = obj ("title").transform.position;
        // Relative to the centre the title starts at (0, 360, 160), and a quarter turn keeping y
        // brings it to (160, 360, 0), so x is 800 and z is -160; the third argument is the decimal
        // places compared.
        Assert.Equal (800, title.x, 2);
        Assert.Equal (-160, title.z, 2);
        Transform background = obj ("background").transform;
        // 60 units in 120 frames: half a unit each frame.
        Assert.Equal (2020, background.position.x, 2);
        background.position = new Vector3 (-959.8f, 360, 0);
        // 0.017 seconds is 1.02 frames, rounded to one; that step from -959.8 must land the
        // background back on its start exactly.
        run ("wait 0.017");
        Assert.Equal (new Vector3 (2080, 360, 0), background.position);
    }

    [Fact]
    public void titleLinksOpenTheirUrls ()
    {
        gameHost.begin ();
        run ("OnClickHomePage");
        // With no browser, each handler leaves its URL in openedURL; the second replaces the
        // first.
        Assert.Equal ("http://www.studio.example", Application.openedURL ());
        run ("OnClickUrlLink");
        Assert.Equal ("http://www.studio.example/privacy.html", Application.openedURL ());
    }

    [Fact]
    public void oyagimeLoadsOneSecondAfterTheClickSound ()
    {
        gameHost.begin ();
        // 0.9 seconds is 54 frames: the click has played but the load is still pending for six
        // more.
        run ("OnClickOyagime", "wait 0.9");
        Assert.Equal ("click", obj ("buttons").GetComponent<AudioSource> ().played.name);
        Assert.Equal ("titleScene", Engine.sceneName ());
        run ("wait 0.1");
        Assert.Equal ("Oyagime", Engine.sceneName ());
    }

    [Fact]
    public void guidePagesCycleAndCloseToTheTitle ()
    {
        gameHost.begin ();
        run ("OnClickAsobi");
        Image page = obj ("page").GetComponent<Image> ();
        Assert.Equal ("asobi-0", page.sprite.name);
        // The pages wrap after the third; Resources.Load gives null unless Resources/ beside the
        // program holds these files.
        foreach (string name in new[] { "asobi-1", "asobi-2", "asobi-0", "asobi-1" }) {
            run ("OnClickNext");
            Assert.Equal (name, page.sprite.name);
        }
        run ("OnClickX");
        Assert.Equal ("titleScene", Engine.sceneName ());
    }

    [Fact]
    public void hiScoreShowsTheTableOfTheMatchLength ()
    {
        // The "shiai" pref at 8 picks the "" table; ranks show as four digits, padded with zeros.
        setTable ("", 900, 800, 42, 5, 0);
        setTable ("3", 10, 11, 12, 13, 14);
        PlayerPrefs.SetInt ("shiai", 8);
        gameHost.begin ();
        run ("OnClickHiScore");
        Assert.Equal ("８試合", text ("shiai"));
        Assert.Equal (new[] { "0900", "0800", "0042", "0005", "0000" }, Enumerable.Range (1, 5).Select (i => text ("rank" + i)));
        run ("OnClickX_Hi");
        Assert.Equal ("titleScene", Engine.sceneName ());
        PlayerPrefs.SetInt ("shiai", 3);
        run ("OnClickHiScore");
        Assert.Equal ("３試合", text ("shiai"));
        Assert.Equal ("0010", text ("rank1"));
        Assert.Equal ("0014", text ("rank5"));
    }

    [Fact]
    public void optionsToggleAndSaveAndInitClearsOnlyTheCurrentTable ()
    {
        PlayerPrefs.SetInt ("open", 0);
        PlayerPrefs.SetInt ("shiai", 8);
        setTable ("", 5, 4, 3, 2, 1);
        setTable ("3", 5, 4, 3, 2, 1);
        gameHost.begin ();
        run ("OnClickOption");
        Assert.Equal ("CLOSE", text ("open"));
        Assert.Equal ("8", text ("shiai"));
        // Each handler runs in its own frame, in this order, so the init clears the table of the
        // length just switched to: "3".
        run ("OnClickOpenMode", "OnClickShai", "OnClickHiInit");
        Assert.Equal ("OPEN", text ("open"));
        Assert.Equal ("3", text ("shiai"));
        Assert.Equal ("Initialized", text ("init"));
        Assert.Equal (1, PlayerPrefs.GetInt ("open", 0));
        Assert.Equal (3, PlayerPrefs.GetInt ("shiai", 8));
        Assert.Equal (new[] { 0, 0, 0, 0, 0 }, table ("3"));
        Assert.Equal (new[] { 5, 4, 3, 2, 1 }, table (""));
        // Switching back to 8 makes this init clear only the "" table.
        run ("OnClickOpenMode", "OnClickShai", "OnClickHiInit");
        Assert.Equal ("CLOSE", text ("open"));
        Assert.Equal (8, PlayerPrefs.GetInt ("shiai", 8));
        Assert.Equal (new[] { 0, 0, 0, 0, 0 }, table (""));
        run ("OnClickX_Op");
        Assert.Equal ("titleScene", Engine.sceneName ());
    }

    [Fact]
    public void onlineRankingShowsTheBoardOfTheMatchLength ()
    {
        gameHost.begin ();
        // The loader is one per process and begin doesn't empty it, so these posts stay for later
        // tests; the checks only test presence.
        naichilab.RankingLoader.Instance.SendScoreAndShowRanking (7001, 0);
        naichilab.RankingLoader.Instance.SendScoreAndShowRanking (7003, 1);
        PlayerPrefs.SetInt ("shiai", 8);
        run ("OnClickX_OnlineLanking");
        Assert.Contains ("7001", rows ());
        Assert.DoesNotContain ("7003", rows ());
        PlayerPrefs.SetInt ("shiai", 3);
        run ("OnClickX_OnlineLanking");
        Assert.Contains ("7003", rows ());
        Assert.DoesNotContain ("7001", rows ());
    }

    [Fact]
    public void dieGivesTheFirstTurnThenTheGameStarts ()
    {
        // The die's roll is random, so twenty starts check that exactly one start image is on,
        // that it matches getOyaoya, and that the game follows.
        for (int roll = 0; roll < 20; roll++) {
            gameHost.begin ();
            run ("OnClickOyagime", "wait 1", "OnClick", "wait 2.2");
            Assert.Equal ("Oyagime", Engine.sceneName ());
            Assert.NotEqual (on ("StartYou"), on ("StartUsa"));
            Assert.Equal (on ("StartYou"), oyagimeController.getOyaoya ());
            run ("wait 2");
            Assert.Equal ("gameScene", Engine.sceneName ());
        }
        // Face 5 a hair below 0 degrees starts the game; tilted off every face, it rolls again.
        foreach (float tilt in new[] { -0.001f, 45 }) {
            Transform die;
            // Rolls again until the sleeping die rests with its up axis straight up.
            do {
                gameHost.begin ();
                run ("OnClickOyagime", "wait 1", "OnClick", "wait 1");
                die = obj ("dise").transform;
                while (!die.GetComponent<Rigidbody> ().IsSleeping ()) run ("wait 0.017");
            } while (die.up.y < 1);
            die.Rotate (new Vector3 (0, 0, tilt));
            // 72 frames for the controller to read the tilted die.
            run ("wait 1.2");
            Assert.Equal (tilt > 0, Engine.sceneName () == "Oyagime" && on ("StartYou") != on ("StartUsa"));
        }
    }

    [Fact]
    public void gameEndRanksYourPointsAndLoadsGameOver ()
    {
        // A run that never opened the options screen.
        typeof (ConfigButton).GetField ("ShiaiNo", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue (null, 0);
        // gameEnd picks the "" table only when retShiai returns 8; the "3" table must come through
        // unchanged.
        PlayerPrefs.SetInt ("shiai", 8);
        PlayerPrefs.SetInt ("open", 1);
        setTable ("", 0, 0, 0, 0, 0);
        setTable ("3", 5, 4, 3, 2, 1);
        play (650, 300);
        Assert.Equal ("GameOver", Engine.sceneName ());
        // 650 beats every zero, so the loop shifts down from key 5 to key 1 and puts 650 first.
        Assert.Equal (new[] { 650, 0, 0, 0, 0 }, table (""));
        Assert.True (gameMain.rankIn ());
        Assert.True (gameMain.get1 ());
        Assert.Equal (1, gameMain.youWin ());
        play (500, 700);
        // 500 shifts keys 4 and 3 down and stops at key 2, as it doesn't beat 650; get1 turns
        // false.
        Assert.Equal (new[] { 650, 500, 0, 0, 0 }, table (""));
        Assert.True (gameMain.rankIn ());
        Assert.False (gameMain.get1 ());
        Assert.Equal (2, gameMain.youWin ());
        Assert.Equal (new[] { 5, 4, 3, 2, 1 }, table ("3"));
    }

    [Fact]
    public void rankingShiftsTheRestDownAndNeedsMoreThanTheFifth ()
    {
        PlayerPrefs.SetInt ("shiai", 3);
        PlayerPrefs.SetInt ("open", 1);
        setTable ("3", 500, 400, 300, 200, 100);
        play (350, 350);
        // 350 pushes 200 to key 5 and 300 to key 4, stops below 400 and drops 100.
        Assert.Equal (new[] { 500, 400, 350, 300, 200 }, table ("3"));
        Assert.True (gameMain.rankIn ());
        Assert.Equal (0, gameMain.youWin ());
        Assert.True (on ("WinDraw"));
        play (250, 0);
        // 250 beats the fifth, 200, and takes its place.
        Assert.True (gameMain.rankIn ());
        play (250, 0);
        // Equal to the fifth isn't more than it, so the table stays.
        Assert.False (gameMain.rankIn ());
        Assert.Equal (new[] { 500, 400, 350, 300, 250 }, table ("3"));
    }

    [Fact]
    public void gameOverShowsTheResultAndReturnsToTheTitle ()
    {
        PlayerPrefs.SetInt ("shiai", 8);
        PlayerPrefs.SetInt ("open", 0);
        setTable ("", 0, 0, 0, 0, 0);
        play (650, 300);
        Assert.Equal ("0650", text ("youScore"));
        Assert.Equal ("0300", text ("usaScore"));
        // 650 falls in stage2's band.
        Assert.Equal (new[] { "stage2" }, stages ());
        Assert.Equal ("800点以上だすと\nステージがかわるよ！", text ("comment"));
        Assert.True (on ("WinYou") && !on ("WinUsa") && !on ("WinDraw"));
        Animator you = obj ("youyou").GetComponent<Animator> ();
        Assert.True (you.GetBool ("standWin"));
        Assert.True (obj ("usagisan").GetComponent<Animator> ().GetBool ("standGakkri"));
        Assert.Equal ("端末内ハイスコアにランクイン！", text ("info"));
        // Closed mode with a new best posts 650 to board 0.
        Assert.Contains ("650", rows ());
        run ("OnClickReturn", "wait 2");
        Assert.Equal ("titleScene", Engine.sceneName ());
        // The Animator kept from GameOver must have standWin cleared by the return.
        Assert.False (you.GetBool ("standWin"));
    }

    [Fact]
    public void gameOverStageBandsAtTheirEdges ()
    {
        PlayerPrefs.SetInt ("open", 1);
        // Each pair is a score and the one stage it must show: 399 and 400, 999 and 1000 sit on
        // either side of a band's edge.
        foreach (int[] band in new[] { new[] { 399, 0 }, new[] { 400, 1 }, new[] { 999, 3 }, new[] { 1000, 4 } }) {
            play (band[0], 0);
            Assert.Equal (new[] { "stage" + band[1] }, stages ());
        }
        Assert.Equal (Color.green, obj ("comment").GetComponent<Text> ().color);
    }

    [Fact]
    public void gameOverPostsOnlyANewBestInClosedModeToTheBoardOfTheMatchLength ()
    {
        PlayerPrefs.SetInt ("shiai", 8);
        PlayerPrefs.SetInt ("open", 1);
        setTable ("", 0, 0, 0, 0, 0);
        play (300, 0);
        // Open mode shows no info and posts nothing, even for a new best.
        Assert.Equal ("", text ("info"));
        Assert.Empty (rows ());
        PlayerPrefs.SetInt ("open", 0);
        // 200 ranks in locally, but 300 is still first, so nothing is posted.
        play (200, 0);
        Assert.Equal ("端末内ハイスコアにランクイン！", text ("info"));
        Assert.Empty (rows ());
        PlayerPrefs.SetInt ("shiai", 3);
        setTable ("3", 0, 0, 0, 0, 0);
        play (7005, 0);
        Assert.Contains ("7005", rows ());
        // A score of 0 only shows board 0, deactivating board 1's rows.
        naichilab.RankingLoader.Instance.SendScoreAndShowRanking (0, 0);
        Assert.DoesNotContain ("7005", rows ());
    }

    [Fact]
    public void escapeQuitsFromEachScreen ()
    {
        // One way to each screen; the last ends a game to reach GameOver.
        foreach (string[] way in new[] { new string[0], new[] { "OnClickAsobi" }, new[] { "OnClickHiScore" }, new[] { "OnClickOption" }, new[] { "OnClickOyagime", "wait 1" }, toGame.Append ("end 1 2").ToArray () }) {
            gameHost.begin ();
            run (way);
            Assert.False (Application.quitting ());
            // The key is down during the next frame only, which run runs at once.
            run ("esc");
            Assert.True (Application.quitting ());
        }
    }
}

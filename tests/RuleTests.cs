/*
 * Pins down game rules with xUnit tests built on the GameTest helpers. Most tests seed
 * PlayerPrefs, then call Start, replay scripted input through Run, and check prefs, printed log
 * lines or the physics state of broken pieces. Each test that seeds prefs does so before Start.
 * The localisation tests build sheet data directly with Sheet and need no running game. The swipe
 * test steps the engine by hand through Touch instead of going through Run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class RuleTests : GameTest {
    /// <summary>
    /// Cells are added in the order given, and the lookup tests depend on that order, so each call
    /// spells out where the headers fall relative to the cells.
    /// </summary>
    private static GoogleSheetData Sheet(params (string value, int row, int column)[] cells) {
        var sheet = new GoogleSheetData { CurrentLanguage = "EN" };
        sheet.data.AddRange(cells.Select(c => new GoogleData { value = c.value, row = c.row, column = c.column }));
        return sheet;
    }

    [Fact]
    public void LocValueNeedsBothHeadersBeforeTheCell() {
        // The "EN" header at (0,1) and the "hi" key at (1,0) both come before the cell at (1,1),
        // so the lookup finds "Hello".
        Assert.Equal("Hello", Sheet(("EN", 0, 1), ("hi", 1, 0), ("Hello", 1, 1)).GetLocValue("hi"));
        // These are the same three cells with "Hello" listed first, and the test expects an empty
        // string instead.
        Assert.Equal("", Sheet(("Hello", 1, 1), ("EN", 0, 1), ("hi", 1, 0)).GetLocValue("hi"));
    }

    [Fact]
    public void ValuesByColumnAndByRowTakeColumnOrRowZeroUntilTheirHeader() {
        // The "EN" header arrives only after (1,1) and (1,2). Until then column 0 is read, which
        // gives "hi". From the header on, column 1 is read, which gives "Bye" and not "Hello", so
        // the expected result is {"hi","Bye"}.
        GoogleSheetData sheet = Sheet(("hi", 1, 0), ("Hello", 1, 1), ("Hallo", 1, 2), ("EN", 0, 1), ("bye", 2, 0), ("Bye", 2, 1));
        Assert.Equal(new[] { "hi", "Bye" }, sheet.GetValuesByColumn("EN"));
        Assert.Equal(new[] { "Hello", "Hallo" }, sheet.GetValuesByRow("hi"));
    }

    [Fact]
    public void ReplaceHashtagReplacesEachShortestMarkedSpan() {
        // "#a#" and "#b#" each become "Gym", while the empty "##" pair is left in the text.
        Assert.Equal("Open Gym or Gym ## now", BrivaVik.Utils.StringExt.ReplaceHashtag("Open #a# or #b# ## now", "Gym"));
    }

    [Fact]
    public void BestScoreIsKeptUnlessBeaten() {
        // With a best of 10 seeded, a run that hits one target and dies leaves score at 1, and the
        // test expects best_score_Construction to stay at 10.
        PlayerPrefs.SetInt("best_score_Construction", 10);
        Start();
        StartRun();
        Run("key " + Targets()[0], "wait 0.3");
        Die();
        Assert.Equal(10, Pref("best_score_Construction"));
        Assert.Equal(1, Pref("score"));
    }

    /// <summary>
    /// Each row gives the death count stored before this death and whether the interstitial and the
    /// rewarded video are expected. For counts 2 and 11 only the interstitial is expected, for 3
    /// only the rewarded video, and for 4 neither.
    /// </summary>
    [Theory]
    [InlineData(2, true, false)]
    [InlineData(11, true, false)]
    [InlineData(3, false, true)]
    [InlineData(4, false, false)]
    public void DeathCountChoosesTheAd(int deathsBefore, bool interstitial, bool rewardedVideo) {
        PlayerPrefs.SetInt("death_count", deathsBefore);
        Start();
        StartRun();
        Die();
        Assert.Equal(interstitial, Printed.Contains("Chartboost: interstitial"));
        Assert.Equal(rewardedVideo, Printed.Contains("Chartboost: rewarded video"));
    }

    [Theory]
    [InlineData(120, true)]
    [InlineData(150, false)]
    [InlineData(0, true)]
    public void HundredthDeathReportsDeathstreakAndLuckyByTheRatio(int passedCombos, bool lucky) {
        // With 99 stored deaths this death is the hundredth. The test expects Lucky for
        // max_passed_combo 120 and 0, but not for 150.
        PlayerPrefs.SetInt("death_count", 99);
        PlayerPrefs.SetInt("max_passed_combo", passedCombos);
        Start();
        StartRun();
        Die();
        Assert.Contains("report progress 100 of YOUR_ACHIEVEMENT_ID_DEATHSTREAK", Printed);
        Assert.Equal(lucky, Printed.Contains("YOUR_ACHIEVEMENT_ID_LUCKY"));
        Assert.Contains("Chartboost: rewarded video", Printed);
        // After death a key press on a target must leave the score label text unchanged.
        string label = UI.scoreLabel.text;
        Run("wait 0.3", "key " + Targets()[0]);
        Assert.Equal(label, UI.scoreLabel.text);
    }

    [Fact]
    public void LockedLocationWithTooFewPointsOpensNothing() {
        // With 2 points, clicking the locked Sawmill is expected to show no confirm window and to
        // keep Construction as the level.
        PlayerPrefs.SetInt("score", 2);
        Start();
        Run("click locationBtn", "click Sawmill", "wait 0.5");
        Assert.Null(Host.Find("confirmWindow(Clone)"));
        Assert.Equal(Level.Construction, LevelManager.Instance.CurrentLevel);
    }

    [Fact]
    public void CancelClosesTheConfirmWindowAndKeepsThePoints() {
        // This test starts with 3 points, one more than the test above, and the click sequence
        // reaches cancelBtn. The points stay at 3 and the Sawmill pref stays 0.
        PlayerPrefs.SetInt("score", 3);
        Start();
        Run("click locationBtn", "click Sawmill", "click cancelBtn", "wait 0.5");
        Assert.Null(Host.Find("confirmWindow(Clone)"));
        Assert.Equal(3, Pref("score"));
        Assert.Equal(0, Pref("Sawmill"));
        Assert.Equal(Level.Construction, LevelManager.Instance.CurrentLevel);
    }

    [Fact]
    public void OpenLocationLoadsAndTheMenuComesBack() {
        // A Sawmill pref of 1 marks the location as open. The test expects cLevel to hold the
        // level's int value, the Construction objects arsenal and grid to be gone, and playBtn to
        // be back.
        PlayerPrefs.SetInt("Sawmill", 1);
        Start();
        Run("click locationBtn", "click Sawmill");
        Assert.Equal((int)Level.Sawmill, Pref("cLevel"));
        Assert.NotNull(GameObject.FindGameObjectWithTag("levelBehaviour").GetComponent<Sawmill>());
        Assert.Null(Host.Find("arsenal"));
        Assert.Null(Host.Find("grid"));
        Assert.NotNull(Host.Find("playBtn"));
    }

    /// <summary>
    /// Each call replaces the touch list with a single Moved touch and steps the engine once, so
    /// one call is one frame.
    /// </summary>
    private static void Touch(Vector2 position, Vector2 delta) {
        Input.touches.Clear();
        Input.touches.Add(new Touch { position = position, deltaPosition = delta, phase = TouchPhase.Moved });
        Engine.Step();
    }

    [Fact]
    public void SwipeTakesTheDominantAxisTiesGoVerticalAndATouchSwipesOnce() {
        Start();
        var seen = new List<SwipeRecognizer.Direction>();
        System.Action<SwipeRecognizer.Direction> record = seen.Add;
        SwipeRecognizer.Swipe += record;
        try {
            // (5,5) is a tie and reads as Up, (-6,5) is x-dominant and reads as Left, and (2,-9)
            // reads as Down. Each move is fed for two frames and then with a zero delta, so one
            // direction per touch shows that a touch swipes only once.
            foreach (Vector2 move in new[] { new Vector2(5f, 5f), new Vector2(-6f, 5f), new Vector2(2f, -9f) }) {
                var start = new Vector2(100f, 100f);
                Touch(start, new Vector2(1f, 1f));
                Touch(start + move, move);
                Touch(start + move + move, move);
                Touch(start + move + move, Vector2.zero);
            }
        } finally {
            SwipeRecognizer.Swipe -= record;
        }
        Assert.Equal(new[] { SwipeRecognizer.Direction.Up, SwipeRecognizer.Direction.Left, SwipeRecognizer.Direction.Down }, seen);
    }

    [Fact]
    public void SliceSkipsFullyTransparentCells() {
        // The texture is 60×60 and its first 20×20 block, starting at pixel index 0, is made fully
        // transparent. With pass 3 the test expects 8 pieces, and parts[0] is null for that
        // skipped block.
        var texture = new Texture2D(60, 60);
        Color[] pixels = Enumerable.Repeat(new Color(1f, 1f, 1f, 1f), 3600).ToArray();
        for (int y = 0; y < 20; y++) {
            for (int x = 0; x < 20; x++) {
                pixels[y * 60 + x] = new Color(1f, 1f, 1f, 0f);
            }
        }
        texture.SetPixels(pixels);
        var sliced = new GameObject("sliced");
        // The object stays inactive while the Slice fields are set, so Unity runs the component's
        // enable-time code only after pass and rootParts are in place.
        sliced.SetActive(false);
        sliced.AddComponent<SpriteRenderer>().sprite = Sprite.Create(texture, new Rect(0f, 0f, 60f, 60f), Vector2.zero);
        Slice slice = sliced.AddComponent<Slice>();
        slice.pass = 3;
        slice.rootParts = new GameObject("rootParts").transform;
        sliced.SetActive(true);
        Assert.Equal(8, Pieces("sliced").Count);
        Assert.Null(Field<SpriteRenderer[]>(slice, "parts")[0]);
        slice.Rebuild(true);
    }

    [Fact]
    public void ConstructionLoadBreaksThePlayerOnceAndShowsEffectsOnTheGround() {
        // After death the arsenal falls, two player contacts play the crush sound once and free
        // the player pieces, and a ground contact turns on every effect in FxArray.
        Start();
        StartRun();
        Die();
        Assert.False(Host.Find("arsenal").GetComponent<Rigidbody2D>().isKinematic);
        Run("contact arsenal player", "contact arsenal player");
        Assert.Equal(1, Count("sound playerCrushSound plays"));
        Assert.All(Pieces("player"), p => Assert.False(p.isKinematic));
        Run("contact arsenal ground");
        Assert.All(Host.Find("arsenal").GetComponent<ColliderTrigger>().FxArray, fx => Assert.True(fx.activeSelf));
    }

    [Fact]
    public void SawmillTriggerSetsThePlayerAtTheSawAndBreaksHimLater() {
        Start(Level.Sawmill);
        StartRun();
        Die();
        // Leaving the trigger is expected to pin the player at x = 3, kinematic and hidden, with
        // his pieces held kinematic until the 2-second wait releases them.
        Run("leave sawmillTrigger player");
        Assert.Contains("sound rollSound stops", Printed);
        Assert.Contains("sound crusherSound plays", Printed);
        GameObject player = Host.Find("player");
        Assert.Equal(3f, player.transform.position.x);
        Assert.True(player.GetComponent<Rigidbody2D>().isKinematic);
        Assert.False(player.GetComponent<SpriteRenderer>().enabled);
        Assert.All(Pieces("player"), p => Assert.True(p.isKinematic));
        Run("wait 2");
        Assert.All(Pieces("player"), p => Assert.False(p.isKinematic));
        Assert.Contains("sawAnimator animates Idle", Printed);
    }

    [Fact]
    public void AutodumpCarStopsFourUnitsShortAndChainAndPlayerBreak() {
        Start(Level.Autodump);
        StartRun();
        Die();
        Assert.All(Pieces("chain").Concat(Pieces("player")), p => Assert.False(p.isKinematic));
        Run("wait 5");
        // After 5 seconds the car's x is expected to lie between 16 and 16.1.
        Assert.InRange(Host.Find("car").transform.position.x, 16f, 16.1f);
    }

    [Fact]
    public void BackstreetHeadBreaks() {
        Start(Level.Backstreet);
        StartRun();
        Die();
        // In Backstreet, death plays the die animation and frees the head pieces.
        Assert.Contains("player animates die", Printed);
        Assert.All(Pieces("playerHead"), p => Assert.False(p.isKinematic));
    }

    [Fact]
    public void GymBarbellBreaksTheHeadOnce() {
        Start(Level.Gym);
        StartRun();
        Die();
        Assert.False(Host.Find("barbell").GetComponent<Rigidbody2D>().isKinematic);
        // The barbell falls after death, and two head contacts play the crush sound only once.
        Run("contact head barbell", "contact head barbell");
        Assert.Equal(1, Count("sound playerCrushSound plays"));
        Assert.All(Pieces("head"), p => Assert.False(p.isKinematic));
    }
}

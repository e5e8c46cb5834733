/*
 * Tests the rules behind the features: carousel snapping by drag band and direction, grid buttons
 * reused across chapters, correction of saved level counts, progress keys, tutorial and hint
 * cases, ad timing and reward paths, screen-size scaling and translation fallback. Like the
 * feature tests, each one starts from Fresh or Engine.Reset and reads its results back through
 * scene objects, PlayerPrefs and the log.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules and edge cases that the features rest on.</summary>
public class RuleTests
{
    /// <summary>
    /// Single fails unless exactly one of Page1 to Page5 is shown, so this check also proves the
    /// others are hidden.
    /// </summary>
    static string ShownPage() => Enumerable.Range(1, 5).Select(i => "Page" + i).Single(Game.Shown);

    /// <summary>
    /// Each row scrolls to from, presses, scrolls to to and releases while the pointer moves left.
    /// Here 0.25 to 0.35 goes to 0.5 but 0.5 to 0.35 goes to 0.25, so the drag's direction picks
    /// the side. The 0.4 to 0.4 row snaps back to 0.25, and only the rows that stay put, 0.25 and
    /// 1, play no click.
    /// </summary>
    [Theory]
    [InlineData(0.25f, 0.35f, 0.5f, "Page3", true)]
    [InlineData(0.5f, 0.35f, 0.25f, "Page2", true)]
    [InlineData(0.4f, 0.4f, 0.25f, "Page2", true)]
    [InlineData(0.6f, 0.7f, 0.75f, "Page4", true)]
    [InlineData(0.25f, 0.25f, 0.25f, "Page2", false)]
    [InlineData(1f, 1f, 1f, "Page1", false)]
    public void CarouselSnapsByBandAndDragDirection(float from, float to, float snapped, string page, bool click)
    {
        Game.Fresh();
        // The 1.1 s wait lets the opening glide finish before the test's own scroll is set.
        Game.Do("wait 1.1", "scroll " + from.ToString(CultureInfo.InvariantCulture), "press 600 300");
        string log = Game.Do("scroll " + to.ToString(CultureInfo.InvariantCulture), "release 500 300", "wait 0.5");
        Assert.Equal(snapped, Game.Get<ScrollRect>("ChapterScroll").horizontalNormalizedPosition, 3);
        Assert.Equal(page, ShownPage());
        Assert.Equal(click, log.Contains("plays once click"));
    }

    [Fact]
    public void GridAddsReusesAndDestroysButtonsBetweenChaptersOfOtherSizes()
    {
        Game.Fresh();
        // Chapter 1 needs 27 buttons. Chapter 4 keeps the first five as the same objects and
        // destroys the other 22, which then compare equal to null.
        Game.Do("tap Chapter1");
        ButtonLevel[] first = Game.LevelButtons();
        Assert.Equal(27, first.Length);
        Game.Do("tap Back", "tap Chapter4", "wait 0.5");
        ButtonLevel[] small = Game.LevelButtons();
        Assert.Equal(first.Take(5), small);
        Assert.All(first.Skip(5), b => Assert.True(b == null));
        // Five buttons need no scrolling, so the content width and the scrollbar are both 0.
        Assert.Equal(0, Game.Get<Scrollbar>("Scrollbar").value);
        Assert.Equal(0, Game.Get<RectTransform>("LevelContent").sizeDelta.x);
        // Going to chapter 2 grows the grid to 25, keeping the five reused buttons at the front
        // and numbering the last one "25".
        Game.Do("tap Back", "tap Chapter2");
        ButtonLevel[] grown = Game.LevelButtons();
        Assert.Equal(25, grown.Length);
        Assert.Equal(small, grown.Take(5));
        Assert.Equal("25", grown[24].textLv.text);
    }

    [Fact]
    public void LaterLaunchCorrectsAChangedLevelCount()
    {
        Game.Fresh();
        // A saved count of 3 for chapter index 3 is overwritten with the real 5 on the next
        // launch.
        PlayerPrefs.SetInt(GlobalVarDefine.LEVELS_IN_CHAPTER_KEY + 3, 3);
        Game.Relaunch();
        Assert.Equal(5, GlobalVar.chapters[3].lv.Length);
        Assert.Equal(5, PlayerPrefs.GetInt(GlobalVarDefine.LEVELS_IN_CHAPTER_KEY + 3));

        // Levels with no saved state yet are stored as they start, so they stay open a launch later.
        PlayerPrefs.DeleteAll();
        // The flag makes the launch load rather than write fresh chapters, and two relaunches are
        // needed so the second reads back what the first stored.
        PlayerPrefs.SetInt(GlobalVarDefine.IS_SAVE_CHAPTER_KEY, 1);
        Game.Relaunch();
        Game.Relaunch();
        Assert.Equal(Level.STATE.UNLOCK, GlobalVar.chapters[3].lv[4].State);
    }

    [Fact]
    public void EveryLevelTakesItsResultSpriteFromItsAtlasRange()
    {
        Game.Fresh();
        // Sprite names are one-based, so chapter index 0, level index 0 expects "1_1". A missing
        // sprite gives null through the ?. and fails the check.
        for (int c = 0; c < GlobalVar.chapters.Length; c++)
            for (int l = 0; l < GlobalVar.chapters[c].lv.Length; l++)
                Assert.Equal((c + 1) + "_" + (l + 1), GlobalVar.chapters[c].lv[l].resultSprite?.name);
    }

    [Fact]
    public void FurthestProgressOnlyMovesForward()
    {
        Game.Fresh();
        // Going back to 1 9 or 2 2 leaves the furthest progress at chapter 2 level 3. Only a later
        // level, 3 1, moves it and reports it to the bridge, while the current chapter still
        // follows the last one played.
        Game.Do("level 2 3", "level 1 9", "level 2 2");
        Assert.Equal((2, 3), (PlayerPrefs.GetInt(GlobalVarDefine.MAX_CHAPTER_PLAYING), PlayerPrefs.GetInt(GlobalVarDefine.MAX_LV_PLAYING)));
        Assert.Contains("Bridge MaxLvLoaded 3 1", Game.Do("level 3 1"));
        Assert.Equal(2, PlayerPrefs.GetInt(GlobalVarDefine.CHAPTER_CURRENT_PLAYING));
    }

    /// <summary>
    /// Among these rows, only levels 1 and 3 of chapter 1 put the tutorial on the main camera.
    /// Level 1 adds the veil, level 3 adds the flickering progress background, level 7 has neither,
    /// and only chapter 2 shows the video hint.
    /// </summary>
    [Theory]
    [InlineData(1, 1, false, true, false, true)]
    [InlineData(1, 3, false, false, true, true)]
    [InlineData(1, 7, false, false, false, false)]
    [InlineData(2, 2, true, false, false, false)]
    public void ChapterOneTutorialAndVideoHintCases(int chapter, int lv, bool videoHint, bool veil, bool flicker, bool tutorial)
    {
        Game.Fresh();
        GameObject level = Scene.LoadLevel(chapter, lv);
        PlayManagerScript play = Game.Get<PlayManagerScript>("PlayManager");
        Assert.Equal(videoHint, play.imageVideoHint.activeSelf);
        Assert.Equal(veil, play.veil.activeSelf);
        Assert.Equal(flicker, Game.Get<DG.Tweening.DOTweenAnimation>("ImageProgressBg").isPlaying);
        Assert.Equal(tutorial, level.GetComponent<LevelScript>().canvas.worldCamera == Camera.main);
    }

    [Fact]
    public void SuggestHintIsNotShownAfterAHintOrOnTheFirstTwoLevels()
    {
        Game.Fresh();
        // After a video hint the image hint stays and no suggestion follows, and on level 1 2 none
        // appears even after 31 s.
        Game.Do("level 1 8", "tap VideoHint", "wait 31");
        Assert.True(Game.Shown("ImageHint"));
        Assert.False(Game.Shown("SuggestHint"));
        Game.Do("level 1 2", "wait 31");
        Assert.False(Game.Shown("SuggestHint"));
    }

    [Fact]
    public void FullScreenAdsKeepTheirIntervalAndARewardRestartsIt()
    {
        Game.Fresh();
        // An interstitial is due after 60 s, so resuming at 61 s shows one and resuming 30 s later
        // does not. A rewarded video restarts the count, so none shows 31 s after it and one does
        // 61 s after it.
        Assert.Contains("interstitial shown", Game.Do("wait 61", "pause", "resume"));
        Assert.DoesNotContain("interstitial shown", Game.Do("wait 30", "pause", "resume"));
        Game.Do("level 2 1", "tap VideoHint");
        Assert.DoesNotContain("interstitial shown", Game.Do("wait 31", "pause", "resume"));
        Assert.Contains("interstitial shown", Game.Do("wait 30", "pause", "resume"));
    }

    [Fact]
    public void RemovedAdsShowNoFullScreenAd()
    {
        PlayerPrefs.DeleteAll();
        // With RemoveAds set, nothing about interstitials is logged, not even loading.
        PlayerPrefs.SetInt("RemoveAds", 1);
        Game.Relaunch();
        string log = Game.Do("wait 61", "pause", "resume");
        Assert.DoesNotContain("interstitial", log, System.StringComparison.OrdinalIgnoreCase);
    }

    [Fact]
    public void RewardedVideoShowWithNoLoadedVideoOnlyLoads()
    {
        Game.Fresh();
        int rewards = 0;
        UnityEvent onSuccess = new UnityEvent();
        onSuccess.AddListener(() => rewards++);
        // The first call uses the video loaded at launch and gives a reward. The second finds none
        // loaded and only starts a load, so the count stays 1 until a frame has passed.
        ShowAds.Instance.ShowAd(onSuccess);
        ShowAds.Instance.ShowAd(onSuccess);
        Assert.Equal(1, rewards);
        Engine.Frame();
        ShowAds.Instance.ShowAd(onSuccess);
        Assert.Equal(2, rewards);
    }

    /// <summary>
    /// Reads ShowAds.Instance from its own Awake, so the instance is asked for while the ads object
    /// is waking in the same activation.
    /// </summary>
    class AdsReader : MonoBehaviour
    {
        void Awake() => _ = ShowAds.Instance;
    }

    [Fact]
    public void AdsStartWhenAnotherScriptAsksForThemBeforeTheirAwake()
    {
        // Both objects sit under an inactive root, so activating the root wakes them together, and
        // the instance must exist after one frame.
        Engine.Reset();
        GameObject root = new GameObject("Root");
        root.SetActive(false);
        GameObject reader = new GameObject("Reader"), ads = new GameObject("Ads");
        reader.transform.parent = root.transform;
        ads.transform.parent = root.transform;
        reader.AddComponent<AdsReader>();
        ads.AddComponent<ShowAds>();
        root.SetActive(true);
        Engine.Frame();
        Assert.True(ShowAds.Instance != null);
    }

    [Fact]
    public void WideScreenStretchesTheAnimationsAndNarrowOneRescalesTutorialCanvases()
    {
        // At 1920 × 720 the clouds stretch by 1920 / 1280 = 1.5, the camera keeps size 5 and the
        // canvas matches height. A level canvas on 1024 × 768 switches to matching width.
        Game.Fresh(1920, 720);
        Assert.Equal(1.5f, Game.Get<Transform>("Clouds").localScale.x, 3);
        Assert.Equal(5, Camera.main.orthographicSize);
        Assert.Equal(1, Game.Get<CanvasScaler>("Canvas").matchWidthOrHeight);

        Game.Fresh(1024, 768);
        Game.Do("level 1 2");
        Assert.Equal(0, Game.Get<CanvasScaler>("LevelCanvas").matchWidthOrHeight);
    }

    [Fact]
    public void OtherLanguageUsesItsFontAndStyleAndAMissingKeyShowsTheKey()
    {
        // Vietnamese uses its own font with each key's style. The keyword for chapter 2 level 5
        // has no translation, so it shows its key "2_5".
        Game.Fresh(language: "vi");
        Game.Do("level 1 8");
        Text title = Game.Get<Text>("Title"), subtitle = Game.Get<Text>("Subtitle"), keyWord = Game.Get<Text>("KeyWord");
        Assert.Equal(("Chơi", "OtherFont", FontStyle.Bold), (title.text, title.font.name, title.fontStyle));
        Assert.Equal(("Chọn chương", "OtherFont", FontStyle.Italic), (subtitle.text, subtitle.font.name, subtitle.fontStyle));
        Assert.Equal(("Con thuyền", "OtherFont", FontStyle.Italic), (keyWord.text, keyWord.font.name, keyWord.fontStyle));
        Game.Do("level 2 5");
        Assert.Equal("2_5", keyWord.text);
    }
}

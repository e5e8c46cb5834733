/*
 * Each test drives the whole game scene through the Game helpers. Fresh wipes PlayerPrefs and
 * builds the scene, Relaunch rebuilds it over what was saved, and Do plays text actions such as
 * "tap", "wait", "scroll" or "level chapter lv" and returns what they logged. Assertions then read
 * components found by object name, PlayerPrefs keys and the GlobalVar chapter state. The engine,
 * scene and PlayerPrefs are shared globals, so every test begins with Fresh and the tests run one
 * at a time.
 */
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a feature of the game, through the scene as the start builds and plays it.</summary>
public class FeatureTests
{
    [Fact]
    public void SoundAndMusicSwitchesAreSavedAndRestored()
    {
        // A first launch stores both switches as on and starts the music, so the off icons stay
        // hidden.
        Game.Fresh();
        Assert.Equal(1, PlayerPrefs.GetInt(GlobalVarDefine.IS_SOUND_KEY));
        Assert.Equal(1, PlayerPrefs.GetInt(GlobalVarDefine.IS_MUSIC_KEY));
        Assert.True(Game.Get<AudioSource>("MusicSource").isPlaying);
        Assert.False(Game.Shown("SoundOff"));

        // Tapping the on icons turns both off, and the relaunch proves the choice came back from
        // PlayerPrefs: both sources are muted and the shown icons are swapped.
        Game.Do("tap SoundOn", "tap MusicOn");
        Game.Relaunch();
        Assert.True(Game.Get<AudioSource>("SoundSource").mute);
        Assert.True(Game.Get<AudioSource>("MusicSource").mute);
        Assert.True(Game.Shown("SoundOff") && Game.Shown("MusicOff"));
        Assert.False(Game.Shown("SoundOn") || Game.Shown("MusicOn"));
    }

    [Fact]
    public void ChapterProgressIsWrittenOnFirstLaunchAndLoadedLater()
    {
        Game.Fresh();
        Assert.True(PlayerPrefs.HasKey(GlobalVarDefine.IS_SAVE_CHAPTER_KEY));
        // The first launch writes every chapter, here with 27, 25, 20, 5 and 5 levels.
        Assert.Equal(new[] { 27, 25, 20, 5, 5 }, GlobalVar.chapters.Select(c => c.lv.Length));
        // Saved keys use zero-based "chapter_level" suffixes, so "4_4" is the last level of the
        // fifth chapter and "2_19" the last level of the third.
        Assert.Equal(1, PlayerPrefs.GetInt(GlobalVarDefine.LEVEL_STATE_KEY + "4_4"));
        Assert.Equal(5, PlayerPrefs.GetInt(GlobalVarDefine.MAX_SECRET_KEY + "2_19"));

        PlayerPrefs.SetInt(GlobalVarDefine.PASSED_SECRET_KEY + "1_3", 2);
        GlobalVar.chapters[1].SetLvState(3, Level.STATE.PASSED);
        // The "level" action takes one-based numbers, so "level 3 4" is read back as chapter index
        // 2 and level index 3. Sprite names stay one-based, which gives "2_4" for index [1][3].
        Game.Do("level 3 4");
        Game.Relaunch();
        Assert.Equal(2, GlobalVar.curChapterPlaying);
        Assert.Equal(3, GlobalVar.chapters[2].curLvPlaying);
        Assert.Equal(2, GlobalVar.chapters[1].lv[3].PassedSecret);
        Assert.Equal(Level.STATE.PASSED, GlobalVar.chapters[1].lv[3].State);
        Assert.Equal("2_4", GlobalVar.chapters[1].lv[3].resultSprite.name);
    }

    [Fact]
    public void CarouselGlidesToTheLastChapterAndSnapsADrag()
    {
        Game.Fresh();
        Game.Do("level 3 1");
        Game.Relaunch();
        ScrollRect carousel = Game.Get<ScrollRect>("ChapterScroll");
        // The last level played was in chapter 3, so after the relaunch the carousel stays at 0
        // for the first 0.9 s and has glided to 0.5, showing Page3, by 1.9 s.
        Game.Do("wait 0.9");
        Assert.Equal(0, carousel.horizontalNormalizedPosition);
        Game.Do("wait 1");
        Assert.Equal(0.5f, carousel.horizontalNormalizedPosition, 3);
        Assert.True(Game.Shown("Page3") && !Game.Shown("Page1"));

        // Dragging from 0.5 to 0.6 while the pointer moves left snaps to 0.75 within 0.6 s, plays
        // the click once and leaves Page4 as the only page shown.
        string log = Game.Do("press 600 300", "scroll 0.6", "release 500 300", "wait 0.6");
        Assert.Equal(0.75f, carousel.horizontalNormalizedPosition, 3);
        Assert.Contains("plays once click", log);
        Assert.Equal(new[] { "Page4" }, Enumerable.Range(1, 5).Select(i => "Page" + i).Where(Game.Shown));
    }

    [Fact]
    public void LevelGridShowsTheChapterOnThePageOfItsCurrentLevel()
    {
        Game.Fresh();
        // Level index 1 is passed and index 2 is locked, so the second button shows its key sprite
        // "2_2" and the third shows its lock and takes no input.
        GlobalVar.chapters[1].SetLvState(1, Level.STATE.PASSED);
        GlobalVar.chapters[1].SetLvState(2, Level.STATE.LOCK);
        ScrollRect carousel = Game.Get<ScrollRect>("ChapterScroll");
        // Tapping Chapter2 moves the carousel to 0.25 and fills the grid with 25 buttons.
        Game.Do("level 2 14", "tap Chapter2", "wait 0.5");
        Assert.Equal(0.25f, carousel.horizontalNormalizedPosition);
        ButtonLevel[] buttons = Game.LevelButtons();
        Assert.Equal(25, buttons.Length);
        Assert.Equal("14", buttons[13].textLv.text);
        Assert.Equal("0/5", buttons[13].textSecretPassed.text);
        Assert.Equal("2_2", buttons[1].imgKey.sprite.name);
        Assert.True(buttons[1].imgKey.gameObject.activeSelf && !buttons[1].imgUnlocked.gameObject.activeSelf);
        Assert.True(buttons[2].imgLocked.gameObject.activeSelf && !buttons[2].GetComponent<Button>().interactable);
        // With 25 buttons the content is 4 × 1280 wide, and current level 14 puts both the
        // scrollbar and the level scroll at 0.5.
        Assert.Equal(4 * 1280, Game.Get<RectTransform>("LevelContent").sizeDelta.x);
        Assert.Equal(0.5f, Game.Get<Scrollbar>("Scrollbar").value);
        Assert.Equal(0.5f, Game.Get<ScrollRect>("LevelScroll").horizontalNormalizedPosition);

        // Reopening the chapter panel after a scroll to 0.75 keeps the scrollbar there instead of
        // moving it back to the current level's page.
        Game.Do("scroll 0.75", "tap Back", "wait 0.1");
        Game.Get<AnimationScript>("ChapterPanel").OpenPanel();
        Game.Do("wait 0.5");
        Assert.Equal(0.75f, Game.Get<Scrollbar>("Scrollbar").value);
    }

    [Fact]
    public void LevelStartRegistersShowsItsTextsAndSavesProgress()
    {
        Game.Fresh();
        // Starting chapter 1 level 8 fills the keyword in the English font and shows the video
        // hint but not the image hint. It saves the chapter as 0 and the level as 7, while
        // MAX_LV_PLAYING gets the one-based 8.
        string log = Game.Do("level 1 8");
        PlayManagerScript play = Game.Get<PlayManagerScript>("PlayManager");
        Assert.Equal("Boat", play.keyWord.text);
        Assert.Equal("EnFont2", play.keyWord.font.name);
        Assert.Equal(FontStyle.Normal, play.keyWord.fontStyle);
        Assert.Equal("10", Game.Get<Text>("Swipe").text);
        Assert.False(play.imageHint.gameObject.activeSelf);
        Assert.Equal("1_8", play.imageHint.sprite.name);
        Assert.True(play.imageVideoHint.activeSelf);
        Assert.False(play.veil.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt(GlobalVarDefine.CHAPTER_CURRENT_PLAYING));
        Assert.Equal(7, PlayerPrefs.GetInt(GlobalVarDefine.LV_CURRENT_PLAYING + 0));
        Assert.Equal(8, PlayerPrefs.GetInt(GlobalVarDefine.MAX_LV_PLAYING));
        // The bridge is told of both the last level loaded and the furthest level loaded.
        Assert.Contains("Bridge LastLvLoaded 1 8", log);
        Assert.Contains("Bridge MaxLvLoaded 1 8", log);
        // Each movable piece records its starting position, angle and layer when the level starts.
        MoveableObj piece = Game.Get<MoveableObj>("Piece2");
        Assert.Equal(new Vector3(0, -1, 0), piece.originPostion);
        Assert.Equal(90, piece.originAngel.z);
        Assert.Equal(2, piece.originLayer);
        Assert.Single(piece.isIncreaseCorrExtraPercent);

        // The suggest hint appears between 29.5 s and 30.1 s into the level. Its first tween
        // starts at once and its second about 0.5 s later.
        Game.Do("wait 29.5");
        Assert.False(play.suggestHint.activeSelf);
        Game.Do("wait 0.6");
        Assert.True(play.suggestHint.activeSelf);
        DOTweenAnimation[] tweens = play.suggestHint.GetComponents<DOTweenAnimation>();
        Assert.True(tweens[0].isPlaying && !tweens[1].isPlaying);
        Game.Do("wait 0.5");
        Assert.True(tweens[1].isPlaying);
    }

    [Fact]
    public void StaticTextsAreTranslatedByKeyOrByTheirOwnText()
    {
        Game.Fresh();
        Game.Do("wait 0.1");
        // English texts use EnFont1 or EnFont2 with normal style, whether they are found by key or
        // by their own text.
        Text title = Game.Get<Text>("Title"), subtitle = Game.Get<Text>("Subtitle");
        Assert.Equal(("Play", "EnFont1", FontStyle.Normal), (title.text, title.font.name, title.fontStyle));
        Assert.Equal(("Choose a chapter", "EnFont2", FontStyle.Normal), (subtitle.text, subtitle.font.name, subtitle.fontStyle));
    }

    [Fact]
    public void ButtonBouncesOnPressOrPlaysItsAnimatorState()
    {
        Game.Fresh();
        Transform button = Game.Get<Transform>("Chapter3");
        Game.Do("tap Chapter3");
        // After a tap the scale is sampled for 24 frames. It peaks at 1.2 by frame 3, is back at 1
        // by frame 8, rebounds to 1.05 at frame 13 and rests at 1 from frame 18.
        float[] scales = new float[24];
        for (int i = 0; i < scales.Length; i++)
        {
            Engine.Frame();
            scales[i] = button.localScale.x;
        }
        Assert.Equal(1.2f, scales.Max(), 3);
        Assert.Equal(1.2f, scales[3], 3);
        Assert.Equal(1f, scales[8], 3);
        Assert.Equal(1.05f, scales[13], 3);
        Assert.Equal(1f, scales[18], 3);
        Assert.Equal(1f, scales[23], 3);

        // A button with an Animator plays its "Pressed" state and keeps its scale at one.
        Game.Do("tap Rate");
        Assert.Equal("Pressed", Game.Get<Animator>("Rate").state);
        Assert.Equal(Vector3.one, Game.Get<Transform>("Rate").localScale);
    }

    [Fact]
    public void PanelsCloseAndOpen()
    {
        Game.Fresh();
        // Tapping a chapter hides the chapter panel and shows the level panel, and Back reverses
        // this.
        Game.Do("tap Chapter1");
        Assert.False(Game.Shown("ChapterPanel"));
        Assert.True(Game.Shown("LevelPanel"));
        Game.Do("tap Back");
        Assert.False(Game.Shown("LevelPanel"));
        Assert.True(Game.Shown("ChapterPanel"));
    }

    [Fact]
    public void NarrowScreenGrowsTheCameraAndCaptureFillsTheImage()
    {
        // On 1024 × 768 the height-to-width ratio is 0.75, so the orthographic size grows from 5
        // to 5 / 0.75 ≈ 6.667. The canvas matches width and the clouds keep scale 1.
        Game.Fresh(1024, 768);
        Assert.Equal(5 / 0.75f, Camera.main.orthographicSize, 3);
        Assert.Equal(0, Game.Get<CanvasScaler>("Canvas").matchWidthOrHeight);
        Assert.Equal(1, Game.Get<Transform>("Clouds").localScale.x);

        // The captured texture has the screen's size, 1024 × 768, and its image is laid out at
        // 1440 × 720 while the capture panel is not shown.
        Game.Do("tap Capture");
        Image capture = Game.Get<Image>("CaptureImage");
        Assert.Equal((1024f, 768f), (capture.sprite.texture.width, capture.sprite.texture.height));
        Assert.Equal(new Vector2(1440, 720), capture.GetComponent<RectTransform>().sizeDelta);
        Assert.False(Game.Shown("CapturePanel"));
    }

    [Fact]
    public void AdsStartThenShowOnResumeAndRewardTheCaller()
    {
        // Launch initializes the ads and loads both a rewarded video and an interstitial.
        string log = Game.Fresh();
        Assert.Contains("[facebook] initialized", log);
        Assert.Contains("HandleAdLoadedVideoRewarded", log);
        Assert.Contains("HandleInterstitialLoaded", log);
        // A pause and resume at 59 s shows no interstitial, but one at about 60.1 s does.
        Assert.DoesNotContain("interstitial shown", Game.Do("level 2 1", "wait 59", "pause", "resume"));
        Assert.Contains("interstitial shown", Game.Do("wait 1.1", "pause", "resume"));

        // Tapping the video hint plays a rewarded video, receives its reward and then shows the
        // image hint.
        log = Game.Do("tap VideoHint");
        Assert.Contains("rewarded video shown", log);
        Assert.Contains("HandleRewardBasedVideoRewarded", log);
        Assert.True(Game.Shown("ImageHint"));
    }

    [Fact]
    public void FpsReadoutIsColouredByRate()
    {
        Game.Fresh();
        Text fps = Game.Get<Text>("FPS");
        Game.Do("wait 0.3");
        // The readout is printed with two decimals and is green at 60 FPS, black at 20 and red at
        // 8.
        Assert.Equal(("60.00 FPS", Color.green), (fps.text, fps.color));
        Application.targetFrameRate = 20;
        Game.Do("wait 0.6");
        Assert.Equal(("20.00 FPS", Color.black), (fps.text, fps.color));
        Application.targetFrameRate = 8;
        Game.Do("wait 0.6");
        Assert.Equal(("8.00 FPS", Color.red), (fps.text, fps.color));
    }

    [Fact]
    public void DraggedContentFollowsThePointerAndTheEffectFollowsTheCarousel()
    {
        Game.Fresh();
        Transform content = Game.Get<Transform>("DragContent");
        // Pressing at the centre and moving to the right edge carries the content 1.5 to 2.5 units
        // within 0.1 s. It keeps gliding while held and stops on release.
        Game.Do("press 640 360", "move 1280 360", "wait 0.1");
        float moved = content.position.x;
        Assert.InRange(moved, 1.5f, 2.5f);
        Game.Do("wait 0.1");
        Assert.True(content.position.x > moved);
        Game.Do("release 1280 360");
        moved = content.position.x;
        Game.Do("wait 0.2");
        Assert.Equal(moved, content.position.x);

        // Scrolling the carousel to 0.5 places the effect at -2560, two 1280-pixel widths to the
        // left.
        Game.Do("scroll 0.5");
        Assert.Equal(-2560, Game.Get<RectTransform>("Effect").anchoredPosition.x);
    }
}

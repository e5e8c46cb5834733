/*
 * Builds the whole scene in code: a root holding the canvas, camera, audio, localization, ads,
 * play manager, chapter carousel, level grid, audio buttons and more, wired as their scripts
 * expect. Build creates everything under an inactive root and activates it once at the end.
 * LoadLevel builds one level the same way, first destroying the level the play manager holds, and
 * the play manager is found again through its tag. Find returns the first active object of a name,
 * and the small helpers make named objects, labels, buttons with a ButtonScript, scroll content
 * and blank sprites.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.U2D;
using UnityEngine.UI;

/// <summary>
/// The scene and the level prefabs that the Inspector would have wired, with blank placeholder art.
/// Each is built under an inactive object that is then activated, so every Awake sees its fields.
/// </summary>
public static class Scene
{
    // Result atlases: chapter and first and last level (1-based) of the sprites each holds.
    static readonly int[,] AtlasRanges =
    {
        { 1, 1, 7 }, { 1, 8, 17 }, { 1, 18, 27 }, { 2, 1, 7 }, { 2, 8, 14 }, { 2, 15, 22 },
        { 2, 23, 25 }, { 3, 1, 6 }, { 3, 7, 12 }, { 3, 13, 20 }, { 4, 1, 5 }, { 5, 1, 5 },
    };

    public static void Build(int width = 1280, int height = 720, string language = "en")
    {
        // The screen size is set before any object exists, so every script that reads it on waking
        // sees the requested size.
        Screen.width = width;
        Screen.height = height;
        GameObject root = new GameObject("Scene");
        // Make activates each child itself, but children of an inactive root stay inactive in the
        // hierarchy until the root is activated at the end.
        root.SetActive(false);

        GameObject canvas = Make("Canvas", root.transform);
        canvas.AddComponent<Canvas>();
        CanvasScaler scaler = canvas.AddComponent<CanvasScaler>();
        // A match of 1 makes the canvas scale follow the screen height alone.
        scaler.matchWidthOrHeight = 1;

        GameObject cameraObject = Make("Main Camera", root.transform);
        cameraObject.tag = "MainCamera";
        cameraObject.AddComponent<Camera>();
        cameraObject.transform.position = new Vector3(0, 0, -10);
        MainCameraScript mainCamera = cameraObject.AddComponent<MainCameraScript>();
        mainCamera.canvasScalers.Add(scaler);
        mainCamera.anims = new[] { Make("Clouds", canvas.transform) };
        // The capture image starts inactive.
        mainCamera.image = Make("CaptureImage", canvas.transform, false).AddComponent<Image>();

        AudioSource sound = Make("SoundSource", root.transform).AddComponent<AudioSource>();
        AudioSource music = Make("MusicSource", root.transform).AddComponent<AudioSource>();
        music.clip = new AudioClip { name = "theme" };

        LocalizationManager localization = Make("Localization", root.transform).AddComponent<LocalizationManager>();
        // Set before activation, so the manager's Awake loads this language's file: "vi" reads
        // vi.json.
        localization.currentLanguage = language;
        localization.enFont1 = new Font("EnFont1");
        localization.enFont2 = new Font("EnFont2");
        localization.otherFont = new Font("OtherFont");
        Make("Bridge", root.transform).AddComponent<Bridge>();
        Make("Ads", root.transform).AddComponent<ShowAds>();
        GameObject fps = Make("FPS", canvas.transform);
        fps.AddComponent<Text>();
        fps.AddComponent<Fps>();

        GameObject playObject = Make("PlayManager", canvas.transform);
        // LoadLevel finds the play manager through this tag.
        playObject.tag = "play_manager";
        PlayManagerScript play = playObject.AddComponent<PlayManagerScript>();
        play.chapterAmount = 5;
        play.keyWord = Label("KeyWord", playObject.transform, "");
        play.imageHint = Make("ImageHint", playObject.transform).AddComponent<Image>();
        play.veil = Make("Veil", playObject.transform);
        play.progessBar = Make("ProgressBar", playObject.transform);
        GameObject progressBg = Make("ImageProgressBg", play.progessBar.transform);
        progressBg.AddComponent<Image>();
        progressBg.AddComponent<DOTweenAnimation>().id = "flicker";
        play.suggestHint = Make("SuggestHint", playObject.transform);
        play.suggestHint.AddComponent<Image>();
        play.suggestHint.AddComponent<DOTweenAnimation>().id = "enable";
        play.suggestHint.AddComponent<DOTweenAnimation>().id = "move";
        play.panelSuggestHint = Make("PanelSuggestHint", playObject.transform);
        play.swipeManager = Make("Swipe", playObject.transform).AddComponent<SwipeManager>();
        play.swipeManager.txtSwipeAmount = play.swipeManager.gameObject.AddComponent<Text>();
        UnityEvent hintEvent = new UnityEvent();
        // The video hint button passes this event to ShowAds; once run, it counts one more hint
        // used and shows the hint image.
        hintEvent.AddListener(() => { play.hintPressed++; play.imageHint.gameObject.SetActive(true); });
        play.imageVideoHint = MakeButton("VideoHint", playObject.transform, () => ShowAds.Instance.ShowAd(hintEvent)).gameObject;
        ChapterScript chapterScript = playObject.AddComponent<ChapterScript>();
        chapterScript.playManager = play;
        // One atlas per row of AtlasRanges.
        chapterScript.resultAtlas = new SpriteAtlas[AtlasRanges.GetLength(0)];
        for (int i = 0; i < chapterScript.resultAtlas.Length; i++)
        {
            // A row of chapter, first and last level gives last minus first plus one sprites named
            // chapter_level: { 1, 8, 17 } gives ten sprites, "1_8" through "1_17".
            Sprite[] sprites = new Sprite[AtlasRanges[i, 2] - AtlasRanges[i, 1] + 1];
            for (int j = 0; j < sprites.Length; j++)
                sprites[j] = Blank(AtlasRanges[i, 0] + "_" + (AtlasRanges[i, 1] + j));
            chapterScript.resultAtlas[i] = new SpriteAtlas(sprites);
        }

        GameObject chapterPanel = Make("ChapterPanel", canvas.transform);
        GameObject levelPanel = Make("LevelPanel", canvas.transform, false);
        AnimationScript chapterAnimation = chapterPanel.AddComponent<AnimationScript>();
        chapterAnimation.chapterPanel = chapterPanel;
        chapterAnimation.objEnable = levelPanel;
        GameObject carousel = Make("ChapterScroll", chapterPanel.transform);
        ScrollRect carouselRect = carousel.AddComponent<ScrollRect>();
        // Five chapter pages 1280 wide: one fits the viewport and four more widths are left to
        // scroll.
        carouselRect.content = Content("ChapterContent", carousel.transform, 4 * 1280);
        ChapterScrollView chapterScrollView = carousel.AddComponent<ChapterScrollView>();
        chapterScrollView.soundSource = sound;
        chapterScrollView.clip = new AudioClip { name = "click" };
        // Filled with one page image per chapter in the loop below.
        chapterScrollView.progress = new Image[5];
        Make("Effect", chapterPanel.transform).AddComponent<EffectScrip>().rectContent = carouselRect.content;

        GameObject gridObject = Make("LevelScroll", levelPanel.transform);
        ScrollRect grid = gridObject.AddComponent<ScrollRect>();
        // The level grid starts with no extra width.
        grid.content = Content("LevelContent", gridObject.transform, 0);
        grid.horizontalScrollbar = Make("Scrollbar", levelPanel.transform).AddComponent<Scrollbar>();
        LevelScreen levelScreen = levelPanel.AddComponent<LevelScreen>();
        levelScreen.chapterScrollViewScript = chapterScrollView;
        levelScreen.playManager = play;
        levelScreen.scrollView = grid;
        levelScreen.chapterScrollView = carouselRect;
        levelScreen.rtContent = grid.content;
        levelScreen.rtSwipeArea = Content("SwipeArea", levelPanel.transform, 0);
        // A level button with no click listener, at (288, -230) in the grid content, holding the
        // number, secrets, key and lock children that ButtonLevel uses.
        levelScreen.btnLv = MakeButton("Level", grid.content, null).gameObject;
        levelScreen.btnLv.GetComponent<RectTransform>().anchoredPosition = new Vector2(288, -230);
        ButtonLevel buttonLevel = levelScreen.btnLv.AddComponent<ButtonLevel>();
        buttonLevel.textLv = Label("Number", levelScreen.btnLv.transform, "1");
        buttonLevel.textSecretPassed = Label("Secrets", levelScreen.btnLv.transform, "");
        buttonLevel.imgKey = Make("Key", levelScreen.btnLv.transform).AddComponent<Image>();
        buttonLevel.imgUnlocked = Make("Unlocked", levelScreen.btnLv.transform).AddComponent<Image>();
        buttonLevel.imgLocked = Make("Locked", levelScreen.btnLv.transform).AddComponent<Image>();
        AnimationScript back = Make("BackPanel", levelPanel.transform).AddComponent<AnimationScript>();
        back.objDisable = levelPanel;
        back.objEnable = chapterPanel;
        // ClosePanel runs before OpenPanel on the same script, whose objDisable is the level panel
        // and objEnable the chapter panel.
        MakeButton("Back", levelPanel.transform, () => { back.ClosePanel(); back.OpenPanel(); });

        for (int i = 0; i < 5; i++)
        {
            // The loop variable is copied because the lambda captures a variable, not its value;
            // capturing i itself would give every button 5.
            int chapter = i;
            Button button = MakeButton("Chapter" + (i + 1), carouselRect.content, () =>
            {
                levelScreen.CreateLv(chapter);
                chapterAnimation.CloseChapterPanel();
                chapterAnimation.OpenPanel();
            });
            // Centres each chapter button on its page: chapter 1 at x 640, chapter 5 at 640 + 4 ×
            // 1280 = 5760.
            button.GetComponent<RectTransform>().anchoredPosition = new Vector2(640 + 1280 * i, -360);
            chapterScrollView.progress[i] = Make("Page" + (i + 1), chapterPanel.transform).AddComponent<Image>();
        }

        AudioManager audio = Make("Audio", root.transform).AddComponent<AudioManager>();
        audio.soundSource = sound;
        audio.musicSource = music;
        // On buttons save state 0 and off buttons state 1; each switch also refreshes every
        // button's state.
        audio.btnsSound = new[] { MakeButton("SoundOn", canvas.transform, () => SwitchSound(0)).gameObject };
        audio.btnsSoundOff = new[] { MakeButton("SoundOff", canvas.transform, () => SwitchSound(1)).gameObject };
        audio.btnsMusic = new[] { MakeButton("MusicOn", canvas.transform, () => SwitchMusic(0)).gameObject };
        audio.btnsMusicOff = new[] { MakeButton("MusicOff", canvas.transform, () => SwitchMusic(1)).gameObject };

        GameObject capturePanel = Make("CapturePanel", canvas.transform);
        MakeButton("Capture", capturePanel.transform, () => MainCameraScript.instance.CaptureScreen(capturePanel));
        Button rate = MakeButton("Rate", canvas.transform, null);
        rate.gameObject.AddComponent<Animator>();
        // MakeButton already added a ButtonScript, so this finds it instead of returning null.
        ButtonScript rateEffect = rate.GetComponent<ButtonScript>();
        rateEffect.isUseAnimationEffect = true;
        rateEffect.idAnimState = "Pressed";
        // The title's LocalizationStaticText has no key set, unlike the subtitle below.
        Label("Title", canvas.transform, "Play").gameObject.AddComponent<LocalizationStaticText>();
        LocalizationStaticText subtitle = Label("Subtitle", canvas.transform, "").gameObject.AddComponent<LocalizationStaticText>();
        subtitle.key = "choose_chapter";
        subtitle.isUseFont2 = true;
        subtitle.isItalic = true;
        GameObject drag = Make("Drag", root.transform);
        drag.AddComponent<CustomScrollView>().content = Make("DragContent", drag.transform);

        // Every component wakes only now, with all its fields already set.
        root.SetActive(true);
    }

    /// <summary>The level prefab of chapter and lv (1-based) replaces the current level and wakes.</summary>
    public static GameObject LoadLevel(int chapter, int lv)
    {
        // The previous level, if any, is destroyed before the new one is built, so the play
        // manager holds one level at a time.
        PlayManagerScript play = GameObject.FindGameObjectWithTag("play_manager").GetComponent<PlayManagerScript>();
        if (play.objCurLevel != null)
            Object.Destroy(play.objCurLevel);
        GameObject level = new GameObject("Level" + chapter + "_" + lv);
        // Kept inactive until every LevelScript field and piece is set.
        level.SetActive(false);
        LevelScript script = level.AddComponent<LevelScript>();
        script.chapter = chapter;
        script.lv = lv;
        script.dragAmount = 10;
        GameObject canvas = Make("LevelCanvas", level.transform);
        script.canvas = canvas.AddComponent<Canvas>();
        canvas.AddComponent<CanvasScaler>().matchWidthOrHeight = 1;
        script.goSolution = new GameObject[3];
        for (int i = 0; i < script.goSolution.Length; i++)
        {
            GameObject piece = Make("Piece" + (i + 1), level.transform);
            // Three pieces at x -1, 0 and 1 on y -1, turned 0, 90 and 180 degrees, drawn in
            // sorting orders 1, 2 and 3.
            piece.transform.position = new Vector3(i - 1, -1, 0);
            piece.transform.rotation = Quaternion.Euler(0, 0, 90 * i);
            SpriteRenderer renderer = piece.AddComponent<SpriteRenderer>();
            renderer.sprite = Blank("piece");
            renderer.sortingOrder = i + 1;
            piece.AddComponent<MoveableObj>();
            script.goSolution[i] = piece;
        }
        // One extra solution, keyed "extra", made of the first piece alone.
        script.extraSolution = new[] { new ExtraSolution { key = "extra", goSolution = new[] { script.goSolution[0] } } };
        level.SetActive(true);
        return level;
    }

    /// <summary>The live object of that name that is active in the hierarchy, or null.</summary>
    public static GameObject Find(string name)
    {
        // The first match in Engine.Objects wins; an object under an inactive parent is not found
        // even if it is active itself.
        foreach (GameObject g in Engine.Objects)
            if (g.name == name && g.activeInHierarchy)
                return g;
        return null;
    }

    static void SwitchSound(int state)
    {
        AudioManager.instance.SaveSoundState(state);
        AudioManager.instance.InitializeButtonState();
    }

    static void SwitchMusic(int state)
    {
        AudioManager.instance.SaveMusicState(state);
        AudioManager.instance.InitializeButtonState();
    }

    static GameObject Make(string name, Transform parent, bool active = true)
    {
        GameObject g = new GameObject(name);
        // The parent is set before activation, so an object made under an inactive parent never
        // wakes early.
        g.transform.parent = parent;
        g.SetActive(active);
        return g;
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button MakeButton(string name, Transform parent, UnityAction onClick)
    {
        GameObject g = Make(name, parent);
        g.AddComponent<Image>();
        Button button = g.AddComponent<Button>();
        g.AddComponent<ButtonScript>();
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }

    // Scroll content stretched over its viewport and pinned at its left, with extra width to scroll.
    static RectTransform Content(string name, Transform parent, float extraWidth)
    {
        RectTransform content = Make(name, parent).GetComponent<RectTransform>();
        // A top-left pivot pins the content at its left edge; a zero height delta keeps it at the
        // parent's height.
        content.pivot = new Vector2(0, 1);
        content.sizeDelta = new Vector2(extraWidth, 0);
        return content;
    }

    static Sprite Blank(string name)
    {
        // Every sprite is 64 by 64 with a centre pivot, so the screen dump shows 64x64 for any
        // image using one.
        Sprite sprite = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }
}

/*
 * Registers a freshly loaded level with the scene's play manager and prepares its UI: solution
 * objects, localized key word and font, hint images, tutorial veil and progress-bar animation.
 * Here chapter and lv are 1-based. GlobalVar and the current-playing PlayerPrefs keys are written
 * 0-based, while the maximum reached stays 1-based. Awake also reports the loaded and maximum
 * levels to Bridge. Outside the first two levels of chapter 1, it starts a 30-second countdown
 * before suggesting a hint.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using DG.Tweening;
using Unity.Collections.LowLevel.Unsafe;
using UnityEngine;
using UnityEngine.UI;

public class LevelScript : MonoBehaviour
{
    private PlayManagerScript playManager;
    public string keyWord = "null";
    public string hintWord = "hint";
    public GameObject[] goSolution;
    public ExtraSolution[] extraSolution;
    public int lv;
    public int chapter;
    public int dragAmount;

    public bool isPlayedWinEffect;
    
    public GameObject[] TutorialObj;
    public GameObject step1;
    public GameObject step1_2;
    public GameObject step2;
    public GameObject step2_2;

    public GameObject step3;
    public GameObject step3_2;

    public GameObject Frame;

    public Canvas canvas;
    public Canvas canvas2;
    public SpriteRenderer[] answers;

    public float playingBeginTime;
    private void Awake()
    {
        
        playingBeginTime = Time.time;
        playManager = GameObject.FindGameObjectWithTag("play_manager").GetComponent<PlayManagerScript>();
        playManager.goSolution = goSolution;
        playManager.objCurLevel = this.gameObject;
        // Set in Awake so it is in place before the Start of MoveableObj, which reads
        // levelScriptCur.extraSolution.
        playManager.levelScriptCur = this;
        // Called only after the level's solutions, object and script are assigned to the manager.
        playManager.InitializeNewLevel();
        playManager.swipeManager.UpdateSwipeAmount(dragAmount);
        if (LocalizationManager.instance.GetIsReady())
            playManager.SetKeyWord(LocalizationManager.instance.GetLocalizedValue("" + chapter + "_" + lv));
        if (LocalizationManager.instance.currentLanguage == "en")
        {
            playManager.keyWord.font = LocalizationManager.instance.enFont2;
            playManager.keyWord.fontStyle = FontStyle.Normal;
        }
        else
        {
            playManager.keyWord.font = LocalizationManager.instance.otherFont;
            playManager.keyWord.fontStyle = FontStyle.Italic;
        }
        playManager.ResetHint();
        playManager.hintPressed = 0;
        // The video hint is hidden for chapter 1 levels 1–7; elsewhere it is shown with its alpha
        // forced to 1.
        if (chapter == 1 && lv <= 7)
        {
            playManager.imageVideoHint.SetActive(false);
        }
        else
        {
            playManager.imageVideoHint.SetActive(true);
            Color c = playManager.imageVideoHint.GetComponent<Image>().color;
            c.a = 1f;
            playManager.imageVideoHint.GetComponent<Image>().color = c;
        }
        // Indices are shifted by one because chapter and lv are 1-based.
        playManager.imageHint.sprite = GlobalVar.chapters[chapter-1].lv[lv-1].resultSprite;
        playManager.imageHint.SetNativeSize();
        // Only chapter 1 levels 1–3 bind their canvases to the main camera and apply the screen
        // fit. The veil is shown for levels 1 and 2 of chapter 1 and hidden everywhere else.
        if (lv == 1 || lv == 2 || lv == 3)
        {
            if(chapter == 1)
            {
                canvas.worldCamera = Camera.main;
                if(canvas2 != null)
                    canvas2.worldCamera = Camera.main;
                MainCameraScript.instance.RescaleNewCanvas(canvas.GetComponent<CanvasScaler>());
                if (lv != 3)
                    playManager.veil.SetActive(true);
                else
                    playManager.veil.SetActive(false);
            }
            else
            {
                playManager.veil.SetActive(false);
            }
        }
        else
        {
            playManager.veil.SetActive(false);
        }
        // Chapter 2 level 5 stores curChapterPlaying 1 and curLvPlaying 4, and writes 4 under
        // LV_CURRENT_PLAYING with suffix 1, so there is one key per chapter.
        GlobalVar.curChapterPlaying = chapter - 1;
        GlobalVar.chapters[GlobalVar.curChapterPlaying].curLvPlaying = lv - 1;
        PlayerPrefs.SetInt(GlobalVarDefine.CHAPTER_CURRENT_PLAYING, chapter - 1);
        PlayerPrefs.SetInt(GlobalVarDefine.LV_CURRENT_PLAYING + (chapter - 1), lv - 1);

        // The maximum is ordered by chapter, then level. With (2, 5) stored, loading (2, 3)
        // changes nothing, (2, 7) raises the level, and (3, 1) replaces both.
        int maxChapter = 0;
        int maxLv = 0;
        if (!PlayerPrefs.HasKey(GlobalVarDefine.MAX_CHAPTER_PLAYING))
        {
            PlayerPrefs.SetInt(GlobalVarDefine.MAX_CHAPTER_PLAYING, chapter);
            PlayerPrefs.SetInt(GlobalVarDefine.MAX_LV_PLAYING, lv);
            maxChapter = chapter;
            maxLv = lv;
        }
        else
        {
            maxChapter = PlayerPrefs.GetInt(GlobalVarDefine.MAX_CHAPTER_PLAYING);
            maxLv = PlayerPrefs.GetInt(GlobalVarDefine.MAX_LV_PLAYING);
            if (chapter > maxChapter)
            {
                PlayerPrefs.SetInt(GlobalVarDefine.MAX_CHAPTER_PLAYING, chapter);
                PlayerPrefs.SetInt(GlobalVarDefine.MAX_LV_PLAYING, lv);
                maxChapter = chapter;
                maxLv = lv;
            }
            else if (chapter == maxChapter && lv > maxLv)
            {
                PlayerPrefs.SetInt(GlobalVarDefine.MAX_LV_PLAYING, lv);
                maxLv = lv;
            }
        }
        Bridge.instance.LastLvLoaded(chapter, lv);
        Bridge.instance.MaxLvLoaded(maxChapter, maxLv);
        // Only chapter 1 level 3 flickers the progress background; other levels pause it and reset
        // its colour to white.
        if (lv == 3 && chapter == 1)
        {
            playManager.progessBar.transform.Find("ImageProgressBg").GetComponent<DOTweenAnimation>().DORestartById("flicker");
        }
        else
        {
            playManager.progessBar.transform.Find("ImageProgressBg").GetComponent<DOTweenAnimation>().DOPause();
            playManager.progessBar.transform.Find("ImageProgressBg").GetComponent<Image>().color = Color.white;
        }
        playManager.suggestHint.SetActive(false);
        playManager.suggestHint.GetComponent<DOTweenAnimation>().DOPause();
        playManager.panelSuggestHint.SetActive(false);
        StopCoroutine(CountDownSuggestHint());
        if(!(chapter == 1 && lv < 3))
            StartCoroutine(CountDownSuggestHint());
    }

    private void OnDestroy()
    {
        StopCoroutine(CountDownSuggestHint());
    }

    /// <summary>
    /// After 30 seconds the suggestion appears only if no hint was pressed and the win effect has
    /// not played. It fades in from alpha 0 at (320, −60), and the move animation starts half a
    /// second later.
    /// </summary>
    IEnumerator CountDownSuggestHint()
    {
        yield return new WaitForSeconds(30);
        if(playManager.hintPressed == 0 && isPlayedWinEffect == false)
        {
            playManager.suggestHint.SetActive(true);
            playManager.suggestHint.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            playManager.suggestHint.GetComponent<RectTransform>().anchoredPosition = new Vector2(320, -60);
            playManager.suggestHint.GetComponent<DOTweenAnimation>().DORestartById("enable");
            yield return new WaitForSeconds(0.5f);
            playManager.suggestHint.GetComponent<DOTweenAnimation>().DORestartById("move");
        }
    }

    void Start()
    {
        // Cleared in Start, after Awake has started the countdown, which reads it only 30 seconds
        // later.
        isPlayedWinEffect = false;
    }

    void Update()
    {
    }
}

/// <summary>
/// Serializable so arrays of it can be edited on LevelScript; MoveableObj keeps one flag per entry.
/// </summary>
[System.Serializable]
public class ExtraSolution
{
    public string key = "TBD";
    public GameObject[] goSolution;
    public int extraCorrects;
    public float extraPercent;
}

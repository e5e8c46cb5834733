/*
 * Lays out the level buttons of one chapter in pages of six (three columns, two rows, each page
 * 1280 units wide), cloning the btnLv template as needed and reusing or destroying existing
 * clones. Each button's look comes from the chapter's level state in GlobalVar.chapters. CreateLv
 * also jumps the chapter strip to the chapter, resizes the content and swipe area to the page
 * count, and computes defaultScrollValue for the page of the level last played. OnEnable holds the
 * scrollbar at that value while the panel opens, and OnDisable saves the value left on close.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelScreen : MonoBehaviour
{
    public ChapterScrollView chapterScrollViewScript;
    public PlayManagerScript playManager;
    public GameObject btnLv;
    public ScrollRect scrollView;
    public ScrollRect chapterScrollView;
    public float defaultScrollValue;
    private RectTransform btnRT;

    /// <summary>
    /// The template itself becomes element 0, so list index i is level index i.
    /// </summary>
    List<GameObject> listBtn = new List<GameObject>();
    /// <summary>
    /// Counts the template, which is why a chapter of one level needs no clones.
    /// </summary>
    int currentBtnAmount = 1;
    const int COLUMN = 3;
    const int ROW = 2;
    public RectTransform rtContent;
    public RectTransform rtSwipeArea;
    public int currChapter = 0;
    private const float WIDTH_SIZE = 1280;

    public float timeToOpenPanel = 0.25f;
    void Start()
    {
    }

    private void OnEnable()
    {
        StartCoroutine(SetDefaultHorizontal(timeToOpenPanel));
    }

    private void OnDisable()
    {
        // Saved so reopening the panel returns to the same page unless CreateLv recomputes it.
        defaultScrollValue = scrollView.horizontalScrollbar.value;
    }

    void Update()
    {
    }

    /// <summary>
    /// The value is written again at every fixed step until timeInit seconds have passed, so
    /// anything else setting the scrollbar during that time is overwritten.
    /// </summary>
    IEnumerator SetDefaultHorizontal(float timeInit)
    {
        float time = Time.time;
        while (Time.time - time < timeInit)
        {
            scrollView.horizontalScrollbar.value = defaultScrollValue;
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Sets the chapter strip instantly, without the glide ChapterScrollView uses. A chapter
    /// outside 0–4 leaves the strip where it is but still updates the indicators.
    /// </summary>
    void UpdateChapterScroll(int chapter)
    {
        switch (chapter)
        {
            case 0:
                chapterScrollView.horizontalNormalizedPosition = 0;
                break;
            case 1:
                chapterScrollView.horizontalNormalizedPosition = 0.25f;
                break;
            case 2:
                chapterScrollView.horizontalNormalizedPosition = 0.5f;
                break;
            case 3:
                chapterScrollView.horizontalNormalizedPosition = 0.75f;
                break;
            case 4:
                chapterScrollView.horizontalNormalizedPosition = 1;
                break;
        }
        chapterScrollViewScript.UpdateScrollBar(chapter);
    }

    public void CreateLv(int chapter)
    {
        UpdateChapterScroll(chapter);

        if (listBtn.Count == 0)
        {
            listBtn.Add(btnLv);
        }

        int currLvAmount = GlobalVar.chapters[chapter].lv.Length;

        if (chapter != currChapter)
        {
            defaultScrollValue = 0;
        }
        // Same count as shown: the buttons are kept and only their states are refreshed.
        if (currentBtnAmount == currLvAmount)
        {
            for (int i = 0; i < listBtn.Count; i++)
            {
                UpdateButtonState(listBtn[i], chapter, i);
            }
            UpdateRectContent(currLvAmount);

            currChapter = chapter;

            RecalculationScrollbar(GlobalVar.chapters[chapter].curLvPlaying);
            return;
        }

        if (btnRT == null)
        {
            btnRT = btnLv.GetComponent<RectTransform>();
        }
        Vector2 pos = btnRT.anchoredPosition;

        if (currentBtnAmount < currLvAmount)
        {
            for (int i = currentBtnAmount; i < currLvAmount; i++)
            {
                // For i = 7: column 1, row (7 / 3) % 2 = 0, page 7 / 6 = 1, so the clone sits 352
                // + 1280 units right of the template. For i = 4: column 1, row 1, page 0, so it
                // sits 352 right and 267 down.
                int remainderColumn = i % COLUMN;
                int remainderRow = (i / COLUMN) % ROW;
                GameObject go = Instantiate(btnLv, btnLv.transform.parent);
                go.GetComponent<RectTransform>().anchoredPosition = pos + Vector2.right * 352 * remainderColumn + Vector2.right * WIDTH_SIZE * (i / 6) + Vector2.down * 267 * remainderRow;
                // Labels are 1-based and set only when a clone is made; a kept clone's index does
                // not change, so its label still matches.
                go.GetComponent<ButtonLevel>().textLv.text = string.Empty + (i + 1);
                listBtn.Add(go);
            }
            currentBtnAmount = currLvAmount;
        }
        else if (currentBtnAmount > currLvAmount)
        {
            // Surplus buttons are destroyed from the end, keeping indices 0 to currLvAmount − 1
            // aligned with levels.
            for (int i = currLvAmount; i < currentBtnAmount; i++)
            {
                Destroy(listBtn[i]);
            }
            listBtn.RemoveRange(currLvAmount, currentBtnAmount - currLvAmount);
        }

        for (int i = 0; i < listBtn.Count; i++)
        {
            UpdateButtonState(listBtn[i], chapter, i);
        }
        currentBtnAmount = listBtn.Count;
        UpdateRectContent(currLvAmount);
        currChapter = chapter;
        RecalculationScrollbar(GlobalVar.chapters[chapter].curLvPlaying);
    }

    public void UpdateAllBtnlvState()
    {
        for (int i = 0; i < listBtn.Count; i++)
        {
            UpdateButtonState(listBtn[i], currChapter, i);
        }
    }

    void UpdateButtonState(GameObject objBtn, int chapter, int lv)
    {
        Button btnComponent = objBtn.GetComponent<Button>();
        ButtonLevel btnButtonLevel = btnComponent.GetComponent<ButtonLevel>();

        // LOCK disables the button and shows the lock image. UNLOCK enables it with the unlocked
        // image. Any other state enables it and shows the level's result sprite in the key image.
        if (GlobalVar.chapters[chapter].lv[lv].State == Level.STATE.LOCK)
        {
            btnComponent.interactable = false;
            btnButtonLevel.imgUnlocked.gameObject.SetActive(false);
            btnButtonLevel.imgLocked.gameObject.SetActive(true);
            btnButtonLevel.imgKey.gameObject.SetActive(false);
        }
        else if (GlobalVar.chapters[chapter].lv[lv].State == Level.STATE.UNLOCK)
        {
            btnComponent.interactable = true;
            btnButtonLevel.imgUnlocked.gameObject.SetActive(true);
            btnButtonLevel.imgLocked.gameObject.SetActive(false);
            btnButtonLevel.imgKey.gameObject.SetActive(false);
        }
        else
        {
            btnComponent.interactable = true;
            btnButtonLevel.imgKey.sprite = GlobalVar.chapters[chapter].lv[lv].resultSprite;
            btnButtonLevel.imgKey.gameObject.SetActive(true);
            btnButtonLevel.imgUnlocked.gameObject.SetActive(false);
            btnButtonLevel.imgLocked.gameObject.SetActive(false);
        }
        // Shown as passed/max, for example 2/3.
        btnButtonLevel.textSecretPassed.text = string.Empty + GlobalVar.chapters[chapter].lv[lv].PassedSecret + "/" + GlobalVar.chapters[chapter].lv[lv].MaxSecret;
    }

    void UpdateRectContent(int lvAmount)
    {
        // The page count is (lvAmount − 1) / 6 + 1, and each page beyond the first adds 1280. For
        // example, 13 levels give 3 pages and 2560, while 1 to 6 levels give 0. Integer division
        // truncates toward zero, so 0 levels also count as one page.
        float maxPosX = -WIDTH_SIZE + (((lvAmount - 1) / 6) + 1) * WIDTH_SIZE;
        float rightPosX = -WIDTH_SIZE + (((lvAmount - 1) / 6) + 1) * WIDTH_SIZE;
        // x is reset to 0 so the content shows its first page after resizing.
        rtContent.anchoredPosition = new Vector2(0, rtContent.anchoredPosition.y);
        rtContent.offsetMax = Vector2.right * maxPosX;
        rtSwipeArea.anchoredPosition = new Vector2(0, rtSwipeArea.anchoredPosition.y);
        rtSwipeArea.offsetMax = Vector2.right * rightPosX;
    }

    public void RecalculationScrollbar(int curLV)
    {
        if(listBtn.Count == 0)
        {
            return;
        }

        // A single page opens at 0; for 13 levels and curLV 7 it is (2-1)/(3-1) = 0.5.
        int maxPage = ((listBtn.Count - 1) / 6) + 1;

        // curLV is 0-based: levels 0–5 are page 1, levels 6–11 page 2.
        int curPage = (curLV / 6) + 1;

        defaultScrollValue = maxPage == 1 ? 0 : (curPage - 1f) / (maxPage - 1f);
    }
}

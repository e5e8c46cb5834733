/*
 * Snaps a horizontal ScrollRect of chapters to one of five stops (0, 0.25, 0.5, 0.75, 1) and keeps
 * an array of progress images showing which chapter is selected. On start it resets to the first
 * stop, waits a second, then glides to the chapter stored in GlobalVar.curChapterPlaying. Update
 * records the scroll position at mouse press. On release, RecaculateValue picks a stop from the
 * released position and the drag direction, plays a click sound unless the view is already on a
 * stop, and starts the ScrollToValue glide. UpdateScrollBar is public and is also driven by
 * LevelScreen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Audio;

public class ChapterScrollView : MonoBehaviour
{
    float currentValue;
    ScrollRect scr;
    public Image[] progress;
    private float lastHorizontal;
    public AudioSource soundSource;
    public AudioClip clip;
    /// <summary>
    /// Duration in seconds of the snap glide started after a release.
    /// </summary>
    float time = 0.1f;
    public GameObject VeilAntiClick;

    private void Awake()
    {
        // Fetched in Awake so it is set before the Start coroutine and any Update reads it.
        scr = GetComponent<ScrollRect>();
    }

    /// <summary>
    /// The position is forced to 0 first, so the glide always starts from the first chapter. A
    /// chapter index outside 0–4 leaves the view there and updates no indicator. For chapter 2 it
    /// waits one second, then animates to 0.5 over 0.3 seconds and lights indicator 2.
    /// </summary>
    IEnumerator ScrollToLastPlaying()
    {
        scr.horizontalNormalizedPosition = 0;
        yield return new WaitForSeconds(1);
        switch (GlobalVar.curChapterPlaying)
        {
            case 0:
                scr.horizontalNormalizedPosition = 0;
                UpdateScrollBar(0);
                break;
            case 1:
                StartCoroutine(ScrollToValue(0.25f,0.3f));
                UpdateScrollBar(1);
                break;
            case 2:
                StartCoroutine(ScrollToValue(0.5f,0.3f));
                UpdateScrollBar(2);
                break;
            case 3:
                StartCoroutine(ScrollToValue(0.75f,0.3f));
                UpdateScrollBar(3);
                break;
            case 4:
                StartCoroutine(ScrollToValue(1f, 0.3f));
                UpdateScrollBar(4);
                break;
        }
    }

    private void Start()
    {
        StartCoroutine(ScrollToLastPlaying());
    }

    private void OnEnable()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // The press position is the reference RecaculateValue uses to tell the drag direction.
        if (Input.GetMouseButtonDown(0))
        {
            lastHorizontal = scr.horizontalNormalizedPosition;
        }

        if (Input.GetMouseButtonUp(0))
        {
            RecaculateValue();
            // Set right after the snap coroutine starts, before its first step moves anything, so
            // it holds the released position rather than the stop.
            lastHorizontal = scr.horizontalNormalizedPosition;
        }
    }

    /// <summary>
    /// Stops sit 0.25 apart. Within 0.0625 of a stop the view snaps to that stop. In the bands
    /// between stops (for example 0.3125–0.4375) it moves on in the direction of the drag. Released
    /// at 0.4 after pressing at 0.3, it goes to 0.5 and chapter 2; released at 0.4 after pressing
    /// at 0.6, it goes back to 0.25 and chapter 1. A position of exactly 0, of 1 or more, or below
    /// 0 matches no band and nothing happens.
    /// </summary>
    public void RecaculateValue()
    {
        if (scr.horizontalNormalizedPosition < 0.0625 && scr.horizontalNormalizedPosition > 0)
        {
            PlaySound(scr.horizontalNormalizedPosition);
            StartCoroutine(ScrollToValue(0, time));
            UpdateScrollBar(0);
            return;
        }

        if (scr.horizontalNormalizedPosition >= 0.0625 && scr.horizontalNormalizedPosition < 0.1875)
        {
            // Equal press and release positions count as a backward drag.
            if (lastHorizontal < scr.horizontalNormalizedPosition)
            {
                PlaySound(scr.horizontalNormalizedPosition);
                StartCoroutine(ScrollToValue(0.25f, time));
                UpdateScrollBar(1);
            }
            else
            {
                PlaySound(scr.horizontalNormalizedPosition);
                StartCoroutine(ScrollToValue(0, time));
                UpdateScrollBar(0);
            }
            return;
        }

        if (scr.horizontalNormalizedPosition >= 0.1875f && scr.horizontalNormalizedPosition < 0.3125)
        {
            PlaySound(scr.horizontalNormalizedPosition);
            StartCoroutine(ScrollToValue(0.25f, time));
            UpdateScrollBar(1);
            return;
        }

        if (scr.horizontalNormalizedPosition >= 0.3125 && scr.horizontalNormalizedPosition < 0.4375)
        {
            if (lastHorizontal < scr.horizontalNormalizedPosition)
            {
                PlaySound(scr.horizontalNormalizedPosition);
                StartCoroutine(ScrollToValue(0.5f, time));
                UpdateScrollBar(2);
            }
            else
            {
                PlaySound(scr.horizontalNormalizedPosition);
                StartCoroutine(ScrollToValue(0.25f, time));
                UpdateScrollBar(1);
            }
            return;
        }

        if (scr.horizontalNormalizedPosition >= 0.4375 && scr.horizontalNormalizedPosition < 0.5625)
        {
            PlaySound(scr.horizontalNormalizedPosition);
            StartCoroutine(ScrollToValue(0.5f, time));
            UpdateScrollBar(2);
            return;
        }

        if (scr.horizontalNormalizedPosition >= 0.5625 && scr.horizontalNormalizedPosition < 0.6875)
        {
            if (lastHorizontal < scr.horizontalNormalizedPosition)
            {
                PlaySound(scr.horizontalNormalizedPosition);
                StartCoroutine(ScrollToValue(0.75f, time));
                UpdateScrollBar(3);
            }
            else
            {
                PlaySound(scr.horizontalNormalizedPosition);
                StartCoroutine(ScrollToValue(0.5f, time));
                UpdateScrollBar(2);
            }
            return;
        }

        if (scr.horizontalNormalizedPosition >= 0.6875 && scr.horizontalNormalizedPosition < 0.8125)
        {
            PlaySound(scr.horizontalNormalizedPosition);
            StartCoroutine(ScrollToValue(0.75f, time));
            UpdateScrollBar(3);
            return;
        }

        if (scr.horizontalNormalizedPosition >= 0.8125 && scr.horizontalNormalizedPosition < 0.9375)
        {
            if (lastHorizontal < scr.horizontalNormalizedPosition)
            {
                PlaySound(scr.horizontalNormalizedPosition);
                StartCoroutine(ScrollToValue(1, time));
                UpdateScrollBar(4);
            }
            else
            {
                PlaySound(scr.horizontalNormalizedPosition);
                StartCoroutine(ScrollToValue(0.75f, time));
                UpdateScrollBar(3);
            }
            return;
        }

        if (scr.horizontalNormalizedPosition >= 0.9375 && scr.horizontalNormalizedPosition < 1)
        {
            PlaySound(scr.horizontalNormalizedPosition);
            StartCoroutine(ScrollToValue(1, time));
            UpdateScrollBar(4);
            return;
        }
    }

    /// <summary>
    /// Silent when the position is within 0.005 of a stop, since the view is already there;
    /// otherwise the clip is played once through soundSource.
    /// </summary>
    private void PlaySound(float curProgress)
    {
        if (curProgress >= 0 && curProgress <= 0.005)
            return;
        if (curProgress >= 0.245 && curProgress <= 0.255)
            return;
        if (curProgress >= 0.495 && curProgress <= 0.505)
            return;
        if (curProgress >= 0.745 && curProgress <= 0.755)
            return;
        if (curProgress >= 0.995 && curProgress <= 1)
            return;

        soundSource.PlayOneShot(clip);
    }

    /// <summary>
    /// Turns on only the image at index curProgress and turns off the rest; an index outside the
    /// array leaves every image off. Images that are already inactive are skipped.
    /// </summary>
    public void UpdateScrollBar(int curProgress)
    {
        for (int i = 0; i < progress.Length; i++)
        {
            if (curProgress == i)
            {
                progress[i].gameObject.SetActive(true);
            }
            else
            {
                if (!progress[i].gameObject.activeSelf)
                    continue;

                progress[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Moves in steps of 0.01 seconds, n = time / 0.01 of them, lerping from the position at call
    /// time to value. With time 0.3 that is about 30 steps of 1/30 each. A time under 0.01 makes n
    /// 0, and nothing moves. If calls overlap, several glides run at once, each writing the
    /// position.
    /// </summary>
    IEnumerator ScrollToValue(float value, float time)
    {
        int n = (int)(time / 0.01f);
        int i = 0;
        float deltaMove = 1.0f / n;
        float startValue = scr.horizontalNormalizedPosition;
        while (i != n)
        {
            yield return new WaitForSeconds(0.01f);
            i++;
            scr.horizontalNormalizedPosition = Mathf.Lerp(startValue, value, i * deltaMove);
        }
    }
}

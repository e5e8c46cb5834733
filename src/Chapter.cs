/*
 * Holds per-level progress (number, secrets found out of a maximum, key flag, lock state and
 * sprites) and groups levels into a chapter. InitChapter builds a chapter's levels with default
 * values, reads the chapter's last played level if one is stored, and picks each level's result
 * sprite from an atlas chosen by chapter and level range. SetLvState changes one level's state and
 * stores it under a key built from the chapter and level index.
 */
using UnityEngine;

public class Level
{
    /// <summary>
    /// Stored in PlayerPrefs as its int value: LOCK is 0, UNLOCK is 1 and PASSED is 2.
    /// </summary>
    public enum STATE
    {
        LOCK,
        UNLOCK,
       
        PASSED
    }
    private int lv;
    private int maxSecret;
    private int passedSecret;

    private bool isFoundKey;
    private STATE state;

    public Sprite resultSprite;
    public Sprite hintSprite;
    public int Lv
    {
        get
        {
            return lv;
        }

        set
        {
            lv = value;
        }
    }

    public int MaxSecret
    {
        get
        {
            return maxSecret;
        }

        set
        {
            maxSecret = value;
        }
    }

    public int PassedSecret
    {
        get
        {
            return passedSecret;
        }

        set
        {
            passedSecret = value;
        }
    }

    public bool IsFoundKey
    {
        get
        {
            return isFoundKey;
        }

        set
        {
            isFoundKey = value;
        }
    }

    public STATE State
    {
        get
        {
            return state;
        }

        set
        {
            state = value;
        }
    }
}

public class Chapter
{
    public Level[] lv;
    public string chaptername;
    public int chapterId;
    /// <summary>
    /// Stays 0 when no saved value exists for this chapter.
    /// </summary>
    public int curLvPlaying;
    public void InitChapter(int chapter, int lv, UnityEngine.U2D.SpriteAtlas[] resultAtlas)
    {
        chapterId = chapter;
        if (PlayerPrefs.HasKey(GlobalVarDefine.LV_CURRENT_PLAYING + chapterId))
        {
            curLvPlaying = PlayerPrefs.GetInt(GlobalVarDefine.LV_CURRENT_PLAYING + chapterId);
        }
        
        // Every call replaces the array, so values set on earlier Level objects are lost;
        // ChapterScript loads saved progress after this call.
        this.lv = new Level[lv];
        for (int i = 0; i < lv; i++)
        {
            this.lv[i] = new Level();
            this.lv[i].Lv = i;
            this.lv[i].PassedSecret = 0;
            this.lv[i].MaxSecret = 5;
            this.lv[i].IsFoundKey = false;
            // The second assignment wins, so every new level starts as UNLOCK.
            this.lv[i].State = Level.STATE.LOCK;
            this.lv[i].State = Level.STATE.UNLOCK;
            // Level index i is zero-based while the sprite name is one-based: with chapterId 1 and
            // i 10, the check i <= 6 fails, i <= 13 matches, and sprite 2_11 is loaded from atlas
            // 4.
            if (chapterId == 0 && i <= 6)
            {
                this.lv[i].resultSprite = resultAtlas[0].GetSprite((chapterId + 1 )+ "_" + (i + 1));
            }
            else if (chapterId == 0 && i <= 16)
            {
                this.lv[i].resultSprite= resultAtlas[1].GetSprite((chapterId + 1) + "_" + (i + 1));
            }
            else if (chapterId == 0 && i <= 26)
            {
                this.lv[i].resultSprite = resultAtlas[2].GetSprite((chapterId + 1) + "_" + (i + 1));
            }
            else if (chapterId == 1 && i <= 6)
            {
                this.lv[i].resultSprite = resultAtlas[3].GetSprite((chapterId + 1) + "_" + (i + 1));
            }
            else if (chapterId == 1 && i <= 13)
            {
                this.lv[i].resultSprite = resultAtlas[4].GetSprite((chapterId + 1) + "_" + (i + 1));
            }
            else if (chapterId == 1 && i <= 21)
            {
                this.lv[i].resultSprite = resultAtlas[5].GetSprite((chapterId + 1) + "_" + (i + 1));
            }
            else if (chapterId == 1 && i <= 24)
            {
                this.lv[i].resultSprite = resultAtlas[6].GetSprite((chapterId + 1) + "_" + (i + 1));
            }
            else if (chapterId == 2 && i <= 5)
            {
                this.lv[i].resultSprite = resultAtlas[7].GetSprite((chapterId + 1) + "_" + (i + 1));
            }
            else if (chapterId == 2 && i <= 11)
            {
                this.lv[i].resultSprite = resultAtlas[8].GetSprite((chapterId + 1) + "_" + (i + 1));
            }
            else if (chapterId == 2 && i <= 19)
            {
                this.lv[i].resultSprite = resultAtlas[9].GetSprite((chapterId + 1) + "_" + (i + 1));
            }
            else if (chapterId == 3)
            {
                // Chapters 3 and 4 each use one atlas for all their levels, so resultAtlas needs
                // at least 12 entries; a level outside every listed range keeps a null
                // resultSprite.
                this.lv[i].resultSprite = resultAtlas[10].GetSprite((chapterId + 1) + "_" + (i + 1));
            }
            else if (chapterId == 4)
            {
                this.lv[i].resultSprite = resultAtlas[11].GetSprite((chapterId + 1) + "_" + (i + 1));
            } 


        }
    }
    public void SetLvState(int lv, Level.STATE state)
    {
        this.lv[lv].State = state;
        // The key pattern matches the one ChapterScript reads, so the state survives a restart.
        PlayerPrefs.SetInt(GlobalVarDefine.LEVEL_STATE_KEY + chapterId + "_" + lv, (int)state);

    }
}

/*
 * Builds the global chapter table in Awake, before any Start method runs, and keeps it in step
 * with PlayerPrefs. On the first launch, marked by a missing save flag, it creates every chapter
 * with default levels and writes level counts, secret counts and states. On later launches it
 * rebuilds the chapters, corrects stored level counts to the current table and overlays saved
 * progress, writing defaults for any key not yet stored.
 */
using UnityEngine;

public class ChapterScript : MonoBehaviour
{
    public PlayManagerScript playManager;
    public UnityEngine.U2D.SpriteAtlas[] resultAtlas;
    // Start is called before the first frame update
    void Awake()
    {
        InitChapter();
    }

  /// <summary>
  /// Holds the number of levels per chapter by index; as a serialized field, values set in the
  /// Inspector replace these.
  /// </summary>
  [SerializeField ]private int[] LV_CHAPTER = { 27, 25, 20, 5, 5 };



    public void InitChapter()
    {

        // In the first-launch branch, an index past 4 hits the default case and reuses the
        // previous chapter's count.
        int lvs = 10;
        
        // chuaw tuwgf chapter.
        if (!PlayerPrefs.HasKey(GlobalVarDefine.IS_SAVE_CHAPTER_KEY))
        {
            GlobalVar.chapters = new Chapter[playManager.chapterAmount];
            PlayerPrefs.SetInt(GlobalVarDefine.CHAPTER_CURRENT_PLAYING, 0);
            GlobalVar.curChapterPlaying = 0;
            for (int i = 0; i < playManager.chapterAmount; i++)
            {
                switch (i)
                {
                    case 0:
                        lvs = LV_CHAPTER[0];
                        break;
                    case 1:
                        lvs = LV_CHAPTER[1];
                        break;
                    case 2:
                        lvs = LV_CHAPTER[2];
                        break;
                    case 3:
                        lvs = LV_CHAPTER[3];
                        break;
                    case 4:
                        lvs = LV_CHAPTER[4];
                        break;
                    default:
                        break;
                }

                GlobalVar.chapters[i] = new Chapter();

                GlobalVar.chapters[i].InitChapter(i, lvs, resultAtlas);

                // The stored count lets a later launch detect a change in LV_CHAPTER.
                PlayerPrefs.SetInt(GlobalVarDefine.LEVELS_IN_CHAPTER_KEY + i, lvs);

                for (int j = 0; j < lvs; j++)
                {
                    PlayerPrefs.SetInt(GlobalVarDefine.MAX_SECRET_KEY + i + "_" + j, GlobalVar.chapters[i].lv[j].MaxSecret);
                    PlayerPrefs.SetInt(GlobalVarDefine.PASSED_SECRET_KEY + i + "_" + j, GlobalVar.chapters[i].lv[j].PassedSecret);
                    PlayerPrefs.SetInt(GlobalVarDefine.LEVEL_STATE_KEY + i + "_" + j, (int)Level.STATE.LOCK);
                    // The second write leaves every level stored as UNLOCK.
                    PlayerPrefs.SetInt(GlobalVarDefine.LEVEL_STATE_KEY + i + "_" + j, (int)Level.STATE.UNLOCK);
                   
                }
            }
            // Explicitly unlocks the very first level, independent of the per-level defaults
            // above.
            GlobalVar.chapters[0].lv[0].State = Level.STATE.UNLOCK;
            PlayerPrefs.SetInt(GlobalVarDefine.LEVEL_STATE_KEY + 0 + "_" + 0, (int)Level.STATE.UNLOCK);
            // Written last, so the next launch takes the load branch.
            PlayerPrefs.SetInt(GlobalVarDefine.IS_SAVE_CHAPTER_KEY, 1);
        }
        else
        {
            GlobalVar.chapters = new Chapter[playManager.chapterAmount];
            // GetInt returns 0 when the key is absent.
            GlobalVar.curChapterPlaying = PlayerPrefs.GetInt(GlobalVarDefine.CHAPTER_CURRENT_PLAYING);
            for (int i = 0; i < playManager.chapterAmount; i++)
            {

                lvs = PlayerPrefs.GetInt(GlobalVarDefine.LEVELS_IN_CHAPTER_KEY + i);
                // LV_CHAPTER is indexed directly, so chapterAmount must not exceed its length
                // here. For example, a stored count of 25 with LV_CHAPTER[0] at 27 is rewritten to
                // 27, and levels 25 and 26 then find no keys and get defaults written below.
                if (lvs != LV_CHAPTER[i])//sửa số lv nếu có thay đổi số quest;
                {
                    lvs = LV_CHAPTER[i];
                    PlayerPrefs.SetInt(GlobalVarDefine.LEVELS_IN_CHAPTER_KEY + i, lvs);
                }

                GlobalVar.chapters[i] = new Chapter();

                // InitChapter fills in defaults first; the loop then replaces them with stored
                // values wherever keys exist.
                GlobalVar.chapters[i].InitChapter(i, lvs, resultAtlas);

                for (int j = 0; j < lvs; j++)
                {
                    if (PlayerPrefs.HasKey(GlobalVarDefine.PASSED_SECRET_KEY + i + "_" + j))
                    {
                        GlobalVar.chapters[i].lv[j].PassedSecret = PlayerPrefs.GetInt(GlobalVarDefine.PASSED_SECRET_KEY + i + "_" + j);
                    }
                    else
                    {
                        PlayerPrefs.SetInt(GlobalVarDefine.PASSED_SECRET_KEY + i + "_" + j, GlobalVar.chapters[i].lv[j].PassedSecret);
                    }
                    if (PlayerPrefs.HasKey(GlobalVarDefine.MAX_SECRET_KEY + i + "_" + j))
                    {
                        GlobalVar.chapters[i].lv[j].MaxSecret = PlayerPrefs.GetInt(GlobalVarDefine.MAX_SECRET_KEY + i + "_" + j);
                    }
                    else
                    {
                        PlayerPrefs.SetInt(GlobalVarDefine.MAX_SECRET_KEY + i + "_" + j, GlobalVar.chapters[i].lv[j].MaxSecret);
                    }                 
                    if (PlayerPrefs.HasKey(GlobalVarDefine.LEVEL_STATE_KEY + i + "_" + j))
                    {
                        // Stored ints are cast straight back to Level.STATE.
                        GlobalVar.chapters[i].lv[j].State = (Level.STATE)PlayerPrefs.GetInt(GlobalVarDefine.LEVEL_STATE_KEY + i + "_" + j);
                    }
                    else
                    {
                        PlayerPrefs.SetInt(GlobalVarDefine.LEVEL_STATE_KEY + i + "_" + j, (int)GlobalVar.chapters[i].lv[j].State);
                    }
                }

            }
        }
    }
    void Start()
    {
        
    }
    void Update()
    {
        
    }
}

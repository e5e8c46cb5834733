using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The play screen's shared objects, found by levels through the play_manager tag; the level that
/// wakes registers itself here.
/// </summary>
public class PlayManagerScript : MonoBehaviour
{
    public int chapterAmount = 5;
    public GameObject[] goSolution;
    public GameObject objCurLevel;
    public LevelScript levelScriptCur;
    public SwipeManager swipeManager;
    public Text keyWord;
    public Image imageHint;
    public GameObject imageVideoHint;
    public GameObject veil;
    public GameObject progessBar;
    public GameObject suggestHint;
    public GameObject panelSuggestHint;
    // Hints used in the current level; LevelScript resets it.
    public int hintPressed;

    /// <summary>
    /// Resets the answer progress of the level just registered.
    /// </summary>
    public void InitializeNewLevel()
    {
        foreach (ExtraSolution extra in levelScriptCur.extraSolution)
        {
            extra.extraCorrects = 0;
            extra.extraPercent = 0;
        }
    }

    public void SetKeyWord(string word)
    {
        keyWord.text = word;
    }

    public void ResetHint()
    {
        imageHint.gameObject.SetActive(false);
    }
}

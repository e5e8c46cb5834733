using UnityEngine;

/// <summary>
/// Inspector-wired hooks, for animation events or buttons, that hide or show the assigned panels.
/// </summary>
public class AnimationScript : MonoBehaviour
{
    // Start is called before the first frame update
    public GameObject objDisable;
    public GameObject objEnable;

    public GameObject chapterPanel;
    public GameObject levelPanel;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Throws if objDisable was not assigned in the Inspector.
    /// </summary>
    public void ClosePanel()
    {
        objDisable.SetActive(false);
    }

    public void OpenPanel()
    {
        objEnable.SetActive(true);
    }
    public void CloseChapterPanel()
    {
        chapterPanel.SetActive(false);
    }
}

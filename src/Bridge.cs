using UnityEngine;

/// <summary>
/// Hands progress reports to the platform; here they are written to the log.
/// </summary>
public class Bridge : MonoBehaviour
{
    public static Bridge instance;

    void Awake()
    {
        if (instance == null) instance = this;
        else if (instance != this) Destroy(gameObject);
    }

    public void LastLvLoaded(int chapter, int lv)
    {
        Debug.Log("Bridge LastLvLoaded " + chapter + " " + lv);
    }

    public void MaxLvLoaded(int chapter, int lv)
    {
        Debug.Log("Bridge MaxLvLoaded " + chapter + " " + lv);
    }
}

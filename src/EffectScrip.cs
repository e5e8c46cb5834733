using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Keeps this object's anchored position equal to the content's every frame, so it scrolls along
/// with it.
/// </summary>
public class EffectScrip : MonoBehaviour
{
    public GameObject[] chapter;
    public RectTransform[] rt;
    public RectTransform rectContent;
    // Start is called before the first frame update
    void Start()
    {

    }

    private Vector2 delta;

    float scale = 1;
    // Update is called once per frame
    void Update()
    {
        gameObject.GetComponent<RectTransform>().anchoredPosition = rectContent.anchoredPosition;
        
    }
}

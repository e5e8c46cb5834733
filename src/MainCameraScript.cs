/*
 * Keeps one camera instance that fits the view to a 16:9 design and captures the screen on
 * request. Narrower screens enlarge the orthographic size and make the listed canvases match
 * width. Wider screens stretch the listed animation objects horizontally. CaptureScreen only sets
 * a flag. The capture happens in the next OnPostRender, which reads the screen into a texture,
 * shows it in image and hides the given panel.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static MoveableObj;

public class MainCameraScript : MonoBehaviour
{
    public static MainCameraScript instance;
    public List<CanvasScaler> canvasScalers;
    public bool grab;
    public Image image;
    private GameObject objDisable;
    public GameObject[] anims;
    private float scaleheight;
    private Sprite captured;
    private void Awake()
    {
        // A later duplicate destroys its whole GameObject and stops, so the camera is fitted once.
        if (instance == null)
            instance = this;
        else if (instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        MultiScreen();
        Application.targetFrameRate = 60;
    }

    public void MultiScreen()
    {
        // On a 4:3 screen, scaleheight is 1.333 / 1.778 = 0.75, so the orthographic size grows by
        // a third. On a 2400 × 1080 screen it is 1.25, and the animation objects are stretched by
        // 1.25 in x.
        float targetaspect = 16.0f / 9.0f;
        float windowaspect = (float)Screen.width / Screen.height;
        scaleheight = windowaspect / targetaspect;
        if (scaleheight < 1.0f)
        {
            Camera.main.orthographicSize /= scaleheight;
            foreach(CanvasScaler canvasScaler in canvasScalers)
            {
                canvasScaler.matchWidthOrHeight = 0;
            }
        }
        else
        {
            foreach(GameObject anim in anims)
            {
                anim.transform.localScale = new Vector3(anim.transform.localScale.x * scaleheight, anim.transform.localScale.y , 1f);
            }
        }
    }

    /// <summary>
    /// Applies the same width matching to canvases created later; it relies on scaleheight having
    /// been set in Awake.
    /// </summary>
    public void RescaleNewCanvas(CanvasScaler newCanvasScaler)
    {
        if (scaleheight < 1.0f)
        {
            newCanvasScaler.matchWidthOrHeight = 0;
        }
    }
    
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void CaptureScreen(GameObject pnClose)
    {
        objDisable = pnClose;
        grab = true;
    }


    void OnPostRender()
    {
        if (grab)
        {
            // The previous capture is released, so repeated captures don't pile up textures.
            if (captured != null) { Destroy(captured.texture); Destroy(captured); }
            Texture2D tex = new Texture2D(Screen.width, Screen.height);
            tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            tex.Apply();
            image.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            captured = image.sprite;
            image.gameObject.SetActive(true);
            image.preserveAspect = true;
            image.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            image.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            image.GetComponent<RectTransform>().offsetMax =  new Vector2(60 * 3 * 8, 60 * 3 * 4);
            objDisable.SetActive(false);
            // Cleared so only one frame is captured per request.
            grab = false;
        }
    }
}

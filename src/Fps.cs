using UnityEngine;
using UnityEngine.UI;

public class Fps : MonoBehaviour
{
    public float deltaTime = 0.0f;
    [SerializeField]
    private Text txtFPS;
    /// <summary>
    /// Summing per-frame rates and dividing by frames gives the mean of instantaneous FPS, not
    /// frames divided by elapsed time.
    /// </summary>
    float accum = 0; // FPS accumulated over the interval
    int frames = 0; // Frames drawn over the interval
    float timeleft; // Left time for current interval
    public float updateInterval = 0.25f;
    void Start()
    {
        if (txtFPS == null)
        {
            txtFPS = GetComponent<Text>();
        }

        timeleft = updateInterval;
    }

    // Update is called once per frame
    void Update()
    {
        timeleft -= Time.unscaledDeltaTime;
        // Multiplying by timeScale makes the readout fall to zero while the game is paused with
        // timeScale 0.
        accum += Time.timeScale / Time.unscaledDeltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            // display two fractional digits (f2 format)
            float fps = accum / frames;
            string format = System.String.Format("{0:F2} FPS", fps);
            txtFPS.text = format;

            // Under 10 is red, 10 to under 30 black, 30 and above green.
            if (fps < 10)
            {
                txtFPS.color = Color.red;
            }
            else if (fps < 30)
            {
                txtFPS.color = Color.black;
            }
            else
            {
                txtFPS.color = Color.green;
            }
            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
    }
}

/*
 * Shows the average frames per second on the sibling UILabel, refreshed every half second and
 * colored red below 10, yellow below 30 and green otherwise.
 */
using UnityEngine;

public class FpsCounter : MonoBehaviour
{
    private float updateInterval = 0.5f;
 
    private float accum;
    private int frames;
    private float timeleft;
 
    void Start()
    {
        timeleft = updateInterval;
    }
 
    void Update()
    {
        timeleft -= Time.deltaTime;
        // Each frame adds its instantaneous rate, so at a steady 60 fps about 30 frames add up to
        // 1800, and 1800 / 30 gives 60.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;
 
        if (timeleft <= 0.0)
        {
            float fps = accum / frames;
            GetComponent<UILabel>().text = System.String.Format("{0:F2} FPS", fps);
 
            if (fps < 10)
                GetComponent<UILabel>().color = Color.red;
            else
                if (fps < 30)
                    GetComponent<UILabel>().color = Color.yellow;
                else
                    GetComponent<UILabel>().color = Color.green;

            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }
}

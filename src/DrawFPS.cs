/*
 * Counts frames per second and draws the last count in the top-right corner, surviving scene
 * loads. Update tallies frames until more than one second has passed since timeA.
 */
using UnityEngine;

public class DrawFPS : MonoBehaviour
{
    float timeA;
    public int  fps;
    public int lastFPS;
    public GUIStyle textStyle;
    // Use this for initialization
    void Start()
    {
        timeA = Time.time;
        DontDestroyOnLoad(this);
    }
    void Update()
    {
        float timeB = Time.time;
        if (timeB - timeA <= 1)
        {
            fps++;
        }
        else
        {
            // The frame that crosses the second is counted too, so 59 earlier frames give 60.
            lastFPS = fps + 1;
            timeA = Time.time;
            fps = 0;
        }

    }
    void OnGUI()
    {
        GUI.Label(new Rect(Screen.width - 25, 5, 30, 30),  "" + lastFPS, textStyle);
    }
}

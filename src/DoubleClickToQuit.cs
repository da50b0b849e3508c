/*
 * Quits the application when Escape is released twice within 0.5 seconds.
 */
using UnityEngine;

public class DoubleClickToQuit : MonoBehaviour
{
    private float doubleClickStart;
    private float doubleClickTime = 0.5f;
    void Start()
    {

    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // A release more than 0.5 s after the last recorded one starts a new window instead of
            // quitting.
            if (Time.time - doubleClickStart > doubleClickTime)
            {
                doubleClickStart = Time.time;
            }
            else if (Time.time > doubleClickStart)
            {
                Application.Quit();
            }
        }
    }
}

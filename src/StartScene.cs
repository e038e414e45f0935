/*
 * On wake it clears the colour buffer to black, leaving depth alone, and on start it stops the
 * device screen from going to sleep.
 */
using System;
using UnityEngine;


public class StartScene : MonoBehaviour
{
    private string uri = string.Empty;
    private string saveFile = string.Empty;
    void Awake()
    {
        GL.Clear(false, true, Color.black);
    }
    // Use this for initialization
    void Start()
    {
      
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

    }

    // Update is called once per frame
    void Update()
    {

    }

    bool InstallAPK(string path, bool bReTry)
    {
        try
        {
            return true;
        }
        catch (Exception)
        {
            return false;
        }

    }
    void QuitApplication()
    {
    }
}

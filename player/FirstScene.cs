using UnityEngine;

/// <summary>
/// Builds what the Unity scene held: the main camera, the Main object and the AudioManager object.
/// </summary>
public static class FirstScene
{
    public static void Build()
    {
        GameObject cameraObject = new GameObject("Main Camera");
        cameraObject.tag = "MainCamera";
        Camera camera = cameraObject.AddComponent<Camera>();

        GameObject audioObject = new GameObject("AudioManager");
        audioObject.SetActive(false);
        AudioManager audio = audioObject.AddComponent<AudioManager>();
        audio.audioMgr = audioObject.AddComponent<AudioSource>();
        audio.bgMgr = audioObject.AddComponent<AudioSource>();
        audioObject.SetActive(true);

        GameObject mainObject = new GameObject("Main");
        mainObject.SetActive(false);
        mainObject.AddComponent<Main>()._maincamera = camera;
        mainObject.SetActive(true);
    }
}

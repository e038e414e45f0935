/*
 * Waits three seconds after OnLoadScene is called, then loads build scene 1.
 */
using UnityEngine;
using System.Collections;

public class LogoAnimation : MonoBehaviour
{
    public void OnLoadScene()
    {
        StartCoroutine(WaitFor());
    }

    IEnumerator WaitFor()
    {
        yield return new WaitForSeconds(3f);
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
    }
}

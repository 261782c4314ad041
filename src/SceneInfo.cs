/*
 * Static state that survives scene loads: the last scene name, a spawn position id and a loading
 * flag. LoadScene is a coroutine that a MonoBehaviour must start. It sets AlreadyLoading, fades to
 * black, waits one second and then loads the scene asynchronously. GameEvents.Awake in the new
 * scene clears the flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class SceneInfo
{
    public static string LastScene;
    public static int LastPosition = 0;
    public static bool AlreadyLoading;

    public static IEnumerator LoadScene(string scene, int position)
    {
        AlreadyLoading = true;
        FadeToBlack();

        //if coming from skip level
        if (position > 0)
        {
            LastPosition = position;
        }
        else
        {
            // Zero and negative positions are both stored as 0.
            LastPosition = 0;
        }

        yield return new WaitForSeconds(1);

        AsyncOperation asyncScene = SceneManager.LoadSceneAsync(scene);
        while (!asyncScene.isDone)
        {
            yield return null;
        }
    }

    public static void FadeToBlack()
    {
        // Needs an object tagged FadeToBlack that has an Image component.
        Image fadeToBlack = GameObject.FindGameObjectWithTag("FadeToBlack").GetComponent<Image>();
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            player.SetActive(false);
        }
        fadeToBlack.enabled = true;
        // The 0.8 s fade ends before LoadScene's 1 s wait, so the screen is fully black when
        // loading starts.
        fadeToBlack.CrossFadeAlpha(1, 0.8f, false);
    }
}

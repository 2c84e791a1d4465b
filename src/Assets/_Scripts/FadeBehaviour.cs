/*
 * Fades the screen and then loads a scene: StartFade sets the Animator bool "Fade", waits two
 * seconds of scaled time, then loads the named scene. Other scripts reach it through the static
 * instance, which is set by the latest Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FadeBehaviour : MonoBehaviour
{
    #region Singleton
    public static FadeBehaviour instance;
    private void Awake()
    {
        instance = this;
    }
    #endregion

    public Image fadeSprite;
    public Animator anim;

    public void StartFade(string sceneName)
    {
        StartCoroutine(FadeIEnum(sceneName));
    }

    IEnumerator FadeIEnum(string sceneName)
    {
        anim.SetBool("Fade", true);
        yield return new WaitForSeconds(2.0f);
        SceneManager.LoadScene(sceneName);
    }
}

/*
 * Steps through two splash screens on a timer. After three seconds the first screen is hidden, the
 * team logo is shown and the timer restarts; three seconds later the "Main Menu" scene is faded
 * in. After half a second, any key skips to the menu, but only once the first screen is already
 * hidden.
 */
using UnityEngine;

public class ToNextSplashScreen : MonoBehaviour
{
    float time;
    public GameObject mirerelScreen;
    public GameObject teamLogo;

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;
        
        if (time >= 3f) 
        { 
            if (mirerelScreen.activeSelf == false)
            {
                FadeBehaviour.instance.StartFade("Main Menu");
            }

            if (mirerelScreen.activeSelf == true)
            {
                time = 0.0f;
                mirerelScreen.SetActive(false);
                teamLogo.SetActive(true);
            }            
        }

        if (time >= 0.5f)
        {
            if (mirerelScreen.activeSelf == false && Input.anyKey)
            {
                FadeBehaviour.instance.StartFade("Main Menu");
            }
        } 
    }
}

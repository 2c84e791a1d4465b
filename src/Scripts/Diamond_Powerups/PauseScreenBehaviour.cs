using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

/// <summary>
/// Pause menu flow: toggles between the pause and confirm panels and keeps a controller selection
/// alive.
/// </summary>
public class PauseScreenBehaviour : MonoBehaviour {
    
    [Tooltip("Put confirmation menu here")]
    public GameObject confirmPanel;
    [Tooltip("Put the default pause menu here")]
    public GameObject pausePanel;
    [Tooltip("Put the event system here.")]
    public EventSystem eSystem;

	// Use this for initialization
	void Start () {
        // This replaces any inspector value with the current EventSystem.
        eSystem = EventSystem.current;
    }
	
	// Update is called once per frame
	void Update () {

        //Controller dpad select
        EventSelect();
    }

    //Return to main menu from game
    public void ReturnToMainMenu()
    {
        // Time.timeScale is global and persists across scene loads, so it must be reset or the
        // menu would stay frozen.
        Time.timeScale = 1;
        SceneManager.LoadScene("Main Menu");
    }

    //Prompt user if main menu selected
    public void OpenQuitPopUp()
    {
        pausePanel.SetActive(false);
        confirmPanel.SetActive(true);
    }

    public void DontQuitGame()
    {
        confirmPanel.SetActive(false);
        pausePanel.SetActive(true);
    }

    void EventSelect()
    {
        // Only an active object with the firstButton tag is picked, so the panel that should take
        // focus must hold it.
        GameObject currSelect = eSystem.currentSelectedGameObject;
        //Assign new first selection if none
        if (currSelect == null || !currSelect.activeInHierarchy)
        {
            //Reset first selection
            GameObject firstButton = GameObject.FindGameObjectWithTag("firstButton");
            eSystem.SetSelectedGameObject(firstButton);
        }
    }

}

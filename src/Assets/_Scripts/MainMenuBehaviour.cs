using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class MainMenuBehaviour : MonoBehaviour
{
    [Tooltip("Put the title here")]
    public GameObject title;
    public GameObject mainMenu;
    public GameObject levelSelectMenu;
    public GameObject optionsMenu;
    public GameObject creditsMenu;
    public GameObject confirmQuitMenu;
    public GameObject[] UIPanels;
    [Tooltip("Put the event system here.")]
    public EventSystem eSystem;

    public Slider bgmSlider;
    public Slider sfxSlider;
    
    // Start is called before the first frame update
    void Start()
    {
        // The sliders start from the static levels kept by SettingsSaver. Setting a value may fire
        // onValueChanged.
        bgmSlider.value = SettingsSaver.backGroundSoundLevel;
        sfxSlider.value = SettingsSaver.sfxSoundLevel;
        // The Inspector value is replaced by whichever EventSystem is current.
        eSystem = EventSystem.current;
        // Start shows the main menu with every sub-panel hidden.
        ToMainMenu();
    }

    private void Update()
    {
        EventSelect();
    }

    /*
    * Input: none
    * Purpose: Quit game
    * Return: void
    */
    public void QuitGame()
    {
        Application.Quit();
    }

    /*
    * Input: none
    * Purpose: switch from main menu to options menu
    * Return: void
    */
    public void ToOptionsMenu()
    {
        title.SetActive(false);
        mainMenu.SetActive(false);
        optionsMenu.SetActive(true);
    }

    /*
    * Input: none
    * Purpose: switch from any sub menu to main menu
    * Return: void
    */
    public void ToMainMenu()
    {
        // Every sub-menu is hidden, so this works as the back target from any of them.
        optionsMenu.SetActive(false);
        creditsMenu.SetActive(false);
        confirmQuitMenu.SetActive(false);
        levelSelectMenu.SetActive(false);
        title.SetActive(true);
        mainMenu.SetActive(true);
    }

    public void ToLevelSelectMenu()
    {
        title.SetActive(false);
        mainMenu.SetActive(false);
        levelSelectMenu.SetActive(true);
    }

    /*
    * Input: none
    * Purpose: switch from main menu to credit menu
    * Return: void
    */
    public void ToCreditsMenu()
    {
        title.SetActive(false);
        mainMenu.SetActive(false);
        creditsMenu.SetActive(true);
    }

    /*
    * Input: none
    * Purpose: switch from main menu to quit pop up menu
    * Return: void
    */
    public void ToQuitPopUp()
    {
        title.SetActive(false);
        mainMenu.SetActive(false);
        confirmQuitMenu.SetActive(true);
    }

    /*
    * Input: name of the level scene
    * Purpose: fade out and switch to the given level
    * Return: void
    */
    public void ToGameLevel(string levelName)
    {
        FadeBehaviour.instance.StartFade(levelName);
    }

    /// <summary>
    /// Switching panels can leave focus on a hidden object or on nothing. Focus then falls back to
    /// a "firstButton"-tagged object. With several active, one of them is chosen. With none,
    /// selection becomes null.
    /// </summary>
    private void EventSelect()
    {
        GameObject currentSelected = eSystem.currentSelectedGameObject;
        if (currentSelected == null || !currentSelected.activeInHierarchy)
        {
            GameObject start = GameObject.FindGameObjectWithTag("firstButton");
            eSystem.SetSelectedGameObject(start);
        }
    }
}

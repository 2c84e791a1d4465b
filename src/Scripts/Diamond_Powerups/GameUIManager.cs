/*
 * Runs the in-game HUD and flow. Each frame it handles debug keys, keeps a controller selection,
 * refreshes the wave, score and health displays, saves the endless-mode high score and places each
 * player's health bar above them. Health lives in static floats that other scripts lower.
 * UpdateGUI turns an empty bar into a downed player, and once both players are down it fades in
 * game over, sends one analytics event and reloads the scene on any key. Pausing sets timeScale to
 * 0, and each resume or scene change sets it back to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Analytics;

public class GameUIManager : MonoBehaviour {

    public static GameUIManager instance;

    [Header("GUI Objs")]
    //Available menus
    public GameObject pausePanel;
    public GameObject confirmSelectionPanel;

    [Header("GUI Texts")]
    //Display texts
    public Text powerUpToolTip;
    public string[] toolTipText;
    public Text spawnTimerText;
    public Text score;
    public float currentScore = 0;
    /// <summary>
    /// Range 0 to 1. The bars display these values directly, and 0 or below downs the player.
    /// </summary>
    public static float player0Health = 1;
    public static float player1Health = 1;
    public static float highScore;
    private static string highScoreKey = "highScoreKey";
    public GameObject player0HealthObj;
    public GameObject player1HealthObj;
    public Image player0HealthBar;
    public Image player1HealthBar;
    public Text level;
    public Text highScoreText;

    [Tooltip("Put the event system here.")]
    public EventSystem eSystem;
    string selectionName;

    //Spawntimer
    public static float nextSpawnTime;

    //Game Over
    public Image gameOver;
    Color clear;
    public Text gameOverTxt;

    [Header("Special Charge")]
    public Image specialChargeBar;
    public float specialChargePerIncrease = 0.1f;
    public Text specialTxt;

    [Header("Power Up")]
    public Image powerUp;

    [HideInInspector]
    public bool shakeCheck;

    GameObject orangeBall;
    GameObject blueBall;
    LevelManager lvlManager = null;
    bool infHealth;

    //Custom Game Analytics
    bool sentCustomAnalytics = false;
    /// <summary>
    /// Guard flags so each player's death adds to ballDeath once, even though the bar stays empty
    /// for many frames.
    /// </summary>
    [HideInInspector]
    public bool countedDeathP1 = false;
    public bool countedDeathP2 = false;
    [HideInInspector]
    public int ballDeath = 0; // Number of times player died before overall defeat
    [HideInInspector]
    public int bombUsed = 0; // Number of bombs used
    [HideInInspector]
    public int healCirSpawn = 0; // Number of heal circles spawned
    [HideInInspector]
    public int healCirUsed = 0; // Number of times heal circles used
    [HideInInspector]
    public float lapsedTime = 0f; // Total time lapsed

    bool levelAlpha;


    void Awake()
    {
        // Only the first instance is kept, and later ones destroy their whole GameObject.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        eSystem = EventSystem.current;
        clear = Color.clear;
        gameOver.color = clear;
        gameOverTxt.text = string.Empty;
        // Reset here because the statics keep the previous run's values after a scene reload.
        player0Health = 1;
        player1Health = 1;
        // Player 0 is orange and player 1 is blue throughout this class.
        orangeBall = PlayerController.instance.player[0];
        blueBall = PlayerController.instance.player[1];
        lvlManager = GetComponent<LevelManager>();
        ballDeath = 0;
        bombUsed = 0;
        healCirSpawn = 0;
        healCirUsed = 0;
        lapsedTime = 0;
        InitHighScore();
    }

    // Update is called once per frame
    void Update()
    {
        //Specialcharge Cheats
        if (Input.GetKey(KeyCode.B) || Input.GetButtonDown("Jump"))
        {
            // A full bar makes UpdateGUI show "Bomb Ready!".
            specialChargeBar.fillAmount = 1;
        }

        //Infinite health cheat
        if (Input.GetKey(KeyCode.M) || Input.GetButtonDown("Fire3"))
        {
            infHealth = !infHealth;
        }
        // While set, both healths are refilled every frame, so damage applied elsewhere does not
        // stay.
        if (infHealth)
        {
            player0Health = 1;
            player1Health = 1;
        }

        //Wave/point skipping cheats
        if (Input.GetKey(KeyCode.N) || Input.GetButtonDown("Fire2"))
        {
            // In Game 1 the skip overwrites LevelManager's timer and is not applied on wave 9. In
            // Game 2 the endless spawn countdown is set below zero instead.
            if (LevelManager.instance.currentWave != 9 && SceneManager.GetActiveScene().name == "Game 1")
            {
                LevelManager.instance.timer = 10000f;
            }
            //Endless mode
            else if (SceneManager.GetActiveScene().name == "Game 2")
            {
                nextSpawnTime = -1f;
            }

        }
        

        EventSelect();
        UpdateGUI();
        UpdateHighScore();

        if (Input.GetButtonDown("StartButton"))
        {
            // Freezes time-scaled updates. ResumeGame and RestartLevel set it back to 1 because
            // timeScale would otherwise carry into the loaded scene.
            Time.timeScale = 0f;
            pausePanel.SetActive(true);
        }

        //Attach health bars to either player
        if (orangeBall.activeSelf)
        {
            player0HealthObj.SetActive(true);
            // Keeps the bar one unit above the ball, and hides it while the ball is inactive.
            player0HealthObj.transform.position = orangeBall.transform.position + new Vector3(0, 1, 0);
        }
        else
        {
            player0HealthObj.SetActive(false);
        }

        if (blueBall.activeSelf)
        {
            player1HealthObj.SetActive(true);
            player1HealthObj.transform.position = blueBall.transform.position + new Vector3(0, 1, 0);
        }
        else
        {
            player1HealthObj.SetActive(false);
        }

        //Shake screen after 0 health
        if (!shakeCheck)
        {
            // Only checked while shakeCheck is false, so the shake fires on the first drop to zero
            // and not every frame after.
            if (player0Health <= 0 || player1Health <= 0)
            {
                shakeCheck = true;
                ScreenShake.instance.Shake(2f);
            }
        }

    }

    //Retains high score between sessions, starts at 0 if nothing
    void InitHighScore()
    {
        if (SceneManager.GetActiveScene().name == "Game 2")
        {
            // Passing the static as the default keeps the value already in memory when nothing has
            // been saved yet.
            highScore = PlayerPrefs.GetFloat(highScoreKey, highScore);
            highScoreText.text = "High Score:" + highScore.ToString();

        }
    }

    //Compare and update high score
    void UpdateHighScore()
    {
        // Only Game 2 tracks a high score, and it is written to PlayerPrefs on every frame the
        // score beats it.
        if (SceneManager.GetActiveScene().name == "Game 2" && currentScore > highScore)
        {
            highScore = currentScore;
            PlayerPrefs.SetFloat(highScoreKey, highScore);
            highScoreText.text = "High Score:" + highScore.ToString();
        }
    }

    //GUI according to spawntimer and health
    public void UpdateGUI()
    {
        // The countdown is rounded for display, e.g. 4.6 shows as 5.
        spawnTimerText.text = "Wave " + LevelManager.instance.currentWave + ": " + Mathf.Round(nextSpawnTime);
        score.text = "Score: " + currentScore;
        // fillAmount is clamped to 0..1, so health below zero reads as 0 in the checks below.
        player0HealthBar.fillAmount = player0Health;
        player1HealthBar.fillAmount = player1Health;

        //If player dies, become ghost
        if (player0HealthBar.fillAmount <= 0 && orangeBall.activeSelf)
        {
            if (!countedDeathP1)
            {
                ballDeath++;
                countedDeathP1 = true;
            }
            specialTxt.text = "Orange is down!";
            // Deactivating the ball means this block runs only once per death, since activeSelf is
            // false on later frames.
            orangeBall.SetActive(false);
            PlayerController.instance.sfxController.PlaySound(5);
        }

        if (player1HealthBar.fillAmount <= 0 && blueBall.activeSelf)
        {
            if (!countedDeathP2)
            {
                ballDeath++;
                countedDeathP2 = true;
            }
            specialTxt.text = "Blue is down!";
            blueBall.SetActive(false);
            PlayerController.instance.sfxController.PlaySound(5);
        }

        //Display Game Over and restart when both players are taken down
        if (!orangeBall.activeSelf && !blueBall.activeSelf)
        {
            UpdateHighScore();
            // Alpha grows by the frame time, so the overlay reaches full opacity after about one
            // second.
            gameOver.color += new Color(0, 0, 0, Time.deltaTime);
            gameOverTxt.text = "GAME OVER \n PRESS ANY BUTTON TO RESTART";

            //Game over cheat
            if (Input.GetKeyDown(KeyCode.K))
            {
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            }

            //Game over analytics data
            if (!sentCustomAnalytics)
            {
                // sentCustomAnalytics limits this event to one per game over.
                string sendData = "Game Over";
                var param = new Dictionary<string, object>();
                param.Add("Level Reached", lvlManager.currentLevel);
                param.Add("Wave Reached", lvlManager.currentWave);
                param.Add("Score Attained", currentScore);
                param.Add("Ball Deaths", ballDeath);
                param.Add("Bombs Used", bombUsed);
                param.Add("Heal Circles Spawned", healCirSpawn);
                param.Add("Heal Circles Used", healCirUsed);
                param.Add("Time Lapsed", lapsedTime);
                Analytics.CustomEvent(sendData, param);
                sentCustomAnalytics = true;
            }

            // Reloading runs Start again, which resets the static healths and counters.
            if (Input.anyKeyDown)
            {
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            }
        }

        // Empty string for no display
        if (orangeBall.activeSelf && blueBall.activeSelf)
        {
            specialTxt.text = string.Empty;
        }

        // Display bomb ready if charge is full
        if (specialChargeBar.fillAmount == 1)
        {
            // Checked after the down and clear messages, so "Bomb Ready!" overrides them.
            specialTxt.text = "Bomb Ready!";
        }

        // Change displayed text according to power up on tooltip
        if (PowerUpManager.instance.currentPowerUp > 0)
        {
            // Power-up ids start at 1, so id 1 shows toolTipText[0], and 0 or below clears the
            // tooltip.
            powerUpToolTip.text = toolTipText[PowerUpManager.instance.currentPowerUp - 1];
        }
        else
        {
            powerUpToolTip.text = string.Empty;
        }

        // Update level display at start of levels
        if (levelAlpha)
        {
            // Alpha drops by half the frame time, so the level title fades out over about two
            // seconds.
            level.color = level.color - new Color(0, 0, 0, Time.deltaTime / 2);
            if (level.color.a <= 0)
            {
                levelAlpha = false;
            }
        }

    }

    public void ResumeGame()
    {
        Time.timeScale = 1f;
        pausePanel.SetActive(false);
    }

    //Restart current level
    public void RestartLevel()
    {
        Time.timeScale = 1f;
        // selectionName comes from ToQuitPopUp. "Quit" goes to the main menu, "Game 1" loads Game
        // 1, and any other value, including none, loads Game 2.
        if (selectionName == "Quit")
        {
            SceneManager.LoadScene("Main Menu");
        }
        else if (selectionName == "Game 1")
        {
            SceneManager.LoadScene("Game 1");
        }
        else
        {
            SceneManager.LoadScene("Game 2");
        }

    }

    //Confirmation select level prompt through buttons
    public void ToQuitPopUp(string state)
    {
        pausePanel.SetActive(false);
        confirmSelectionPanel.SetActive(true);
        // Stored for RestartLevel, which acts on it once the choice is confirmed.
        selectionName = state;
    }
    
    public void DontQuitGame()
    {
        confirmSelectionPanel.SetActive(false);
        pausePanel.SetActive(true);
    }

    // Update level text at start of new level
    public IEnumerator LevelUpdate()
    {
        // Only sets the text, color and levelAlpha, then yields one frame. The fade itself runs in
        // UpdateGUI.
        level.color = Color.white;
        if (SceneManager.GetActiveScene().name != "Game 2")
        {
            level.text = "LEVEL " + LevelManager.instance.currentLevel;
        }
        else
        {
            level.text = "ENDLESS MODE!";
        }
        levelAlpha = true;

        yield return null;
    }

    //For controllers to select first button
    void EventSelect()
    {
        // Keeps a controller-navigable selection: when nothing is selected or the selection is
        // inactive, the object tagged firstButton is selected again.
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

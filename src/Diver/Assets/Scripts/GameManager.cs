using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public float levelStartDelay = 15f;           // Time to wait before starting level, in seconds.
    public float ringDelay = 0.1f;              // Delay between each Instantiate.

    Text levelText;                             // Text to display current level number.
    Text levelSubText;                          // Text to display current level required rings.
    Text scoreText;                             // Display player score
    GameObject levelImage;                      // Image to block view of the board durion setup.
    Image damageImage;                          // Image for showing screen hit when diving.
    Text ringText;                              // Total number of rings on each level.

    public static GameManager instance = null; // Only a single instance of this object is kept, so coroutines work correctly.
    public int level;                           // Current level the player is on.
    bool enemiesMoving;                         
    [HideInInspector] public bool playersTurn = true;
    public int numberOfRings = 0;               // Total number of rings listed in ObjectManager script for each level.
    GameObject pauseButton;                     // Pause button to hide during scores & level setup screens.
    public bool doingSetup = true;              // Don't want to run anything until starting screen fully appears and data is given.
    GameObject levelCompleteCanvas;             // Canvas for end of level.
    GameObject levelCompletePanel;              // Panel for end of level.
    GameObject trophyCanvas;                    // Canvas for when player gets 3 stars, displaying animations etc.
    GameObject starObject1;                     // Star 1 for 1 star.
    GameObject starObject2;                     // Star 2 for 2 stars.
    GameObject starObject3;                     // Star 3 for 3 stars.
    Text levelCompleteText;                     // Ring score amount.
    Text levelScoreText;                        // Highscore.
    Text levelCompleteTitle;                    // Player message.
    ObjectManager objectManager;                // ObjectManager script.
    GameObject nextButton;                      // Next button.
    bool firstLaunch = true;                    // At start load splash, then go to first level.
    int lastLevel = 30;                         // Highest Possible level.

    void Awake ()
    {
        if(instance == null)
        {
            instance = this;
        }else if(instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);

        // Initialize game
        InitGame();
        
    }

    void OnLevelWasLoaded(int index)
    {
       
        // First launch, load main menu, wait until game starts and loads first level.
        if (index == 0)
            return;


        else if (firstLaunch)
        {
            firstLaunch = false;
        }
        
        else
        {
            // Get new level number.
            level++;
            // Initialise new settings.
            InitGame();
        }
    }
    void InitGame()
    {
        doingSetup = true;
        // Get current scene index.
        level = SceneManager.GetActiveScene().buildIndex;

        levelCompleteCanvas = GameObject.FindGameObjectWithTag("LevelCompleteCanvas");
        levelCompleteText = GameObject.FindGameObjectWithTag("LevelDetails").GetComponent<Text>();
        levelScoreText = GameObject.FindGameObjectWithTag("LevelScore").GetComponent<Text>();
        levelCompleteTitle = GameObject.FindGameObjectWithTag("LevelComplete").GetComponent<Text>();
        levelCompletePanel = GameObject.FindGameObjectWithTag("LevelCompleteCanvas");
        trophyCanvas = GameObject.FindGameObjectWithTag("TrophyCanvas");
        starObject1 = GameObject.FindGameObjectWithTag("Star1");
        starObject2 = GameObject.FindGameObjectWithTag("Star2");
        starObject3 = GameObject.FindGameObjectWithTag("Star3");
        nextButton = GameObject.FindGameObjectWithTag("NextButton");

        objectManager = GameObject.FindGameObjectWithTag("ObjectManager").GetComponent<ObjectManager>();
        objectManager.LevelSettings();
        
            levelCompleteCanvas.SetActive(false);
            trophyCanvas.SetActive(false);
       

        pauseButton = GameObject.Find("PauseButton");
        // Get level image UI handler.
        levelImage = GameObject.Find("LevelImage");
        // Get level text UI handler.
        levelText = GameObject.Find("LevelText").GetComponent<Text>();
        levelSubText = GameObject.Find("LevelSubText").GetComponent<Text>();
        // Set level text to current level number.
        levelText.text = "Level " + level;
        levelSubText.text = "Rings - " + objectManager.noOfRings + "\nRequired - " + objectManager.passMark;
        // Get score text UI handler.
        scoreText = GameObject.Find("ScoreText").GetComponent<Text>();
        // Set score to 0 initially.
        scoreText.text = "0";
        //Set levelImage to active blocking view of the board.
        levelImage.SetActive(true);
        // Hide pause button initially.
        pauseButton.SetActive(false);
        // Hide star 1 score.
        starObject1.SetActive(false);
        // Hide star 2 score.
        starObject2.SetActive(false);
        // Hide star 3 score.
        starObject3.SetActive(false);
        //Hide levelImage after delay and begin game.
        Invoke("HideLevelImage", 3);

        SetupLevel();
    }

    // Called each time instatiate level and player object to build level.
    void SetupLevel()
    {
        // Get UI Text handler for total rings.
        ringText = GameObject.Find("RingText").GetComponent<Text>();
        // Get # of rings, set in: ObjectManager script.
        numberOfRings = objectManager.noOfRings;
        // Set total amount of rings to text UI.
        ringText.text = "0 of " + numberOfRings.ToString() + " collected";
        // Get player script and set number of rings.
        GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScore>().numberOfRings = numberOfRings;
        // Get background sprite handler and scroll offset.
        GameObject background = GameObject.FindGameObjectWithTag("Background");
        if (background)
        {
            // Set scroll offset.
            background.GetComponent<Renderer>().sharedMaterial.SetTextureOffset("_MainTex", new Vector2(1f, 0f));
        }
    }

    void HideLevelImage()
    {
        // Hide level image at start of level and destroy.
        levelImage.SetActive(false);
        // Show pause button
        pauseButton.SetActive(true);
        // Begin game.
        doingSetup = false;
        objectManager.StartGame();
    }

    bool ShowTrophy()
    {
        if (level >= 1 & level <= 10)
        {
            if (GameInit.instance.seenTrophy1)
                return false;
        }
        if (level >= 11 & level <= 20)
        {
            if (GameInit.instance.seenTrophy2)
                return false;
        }

        if (level >= 21 & level <= 30)
        {
            if (GameInit.instance.seenTrophy3)
                return false;
        }


        // Check if all levels 1 to 10 have 3 stars.
        if (level >= 1 & level <= 10)
        {
        if (GameInit.instance.noOfStars.Count < 10)
            return false;

        for (int i = 1; i <= 10; i++)
        {
            if (GameInit.instance.noOfStars[i - 1] != 3)
                return false;
        }
            GameInit.instance.seenTrophy1 = true;
        }

        // Check if all levels 11 to 20 have 3 stars.
        if (level >= 11 & level <= 20)
        {
            if (GameInit.instance.noOfStars.Count < 20)
                return false;

            for (int i = 11; i <= 20; i++)
            {
                if (GameInit.instance.noOfStars[i - 1] != 3)
                    return false;
            }
            GameInit.instance.seenTrophy2 = true;
        }

        // Check if all levels 21 to 30 have 3 stars.
        if (level >= 21 & level <= 30)
        {
            if (GameInit.instance.noOfStars.Count < 30)
                return false;

            for (int i = 21; i <= 30; i++)
            {
                if (GameInit.instance.noOfStars[i - 1] != 3)
                    return false;
            }
            GameInit.instance.seenTrophy3 = true;
        }
        return true;
    }

    public void NextLevel(int ringsCollected, int scoreAmount)
    {
        int _currentHighScore = 0;
        Time.timeScale = 0;

        levelCompleteTitle.text = "Level " + level + " Complete!";

        objectManager.PlayLevelCompleteSound();
        
        if (level > GameInit.instance.levelMaxLocal)
        {
            // Get new max level unlocked.
            GameInit.instance.levelMaxLocal = level;
        }

        // Check high score list.
        while (GameInit.instance.highScores.Count < level)
        {
            GameInit.instance.highScores.Add(0);
            GameInit.instance.noOfStars.Add(0);
        }

        _currentHighScore = GameInit.instance.highScores[level -1];

        if(scoreAmount > _currentHighScore)
        {
            // New high score.
            GameInit.instance.highScores[level - 1] = scoreAmount;
            // Get score UI handler.
            levelScoreText.text = scoreText.text;
            levelCompleteText.text = "New High Score!" + "\nRings Collected: " + ringsCollected + " of " + numberOfRings;
        }
        else
        {
            levelScoreText.text = scoreText.text;
            levelCompleteText.text = "\nHighScore: " + _currentHighScore + "\n" + "Rings Collected: " + ringsCollected + " of " + numberOfRings;
        }
        // Add star(s) if 50%> collected or all collected.
        float fNumberOfRings = numberOfRings;
        int halfOfRings = (int)System.Math.Ceiling(fNumberOfRings / 2);

        if (ringsCollected == numberOfRings)
        {
            starObject1.SetActive(true);
            starObject2.SetActive(true);
            starObject3.SetActive(true);
            GameInit.instance.noOfStars[level-1] = 3;
        }
        else if(ringsCollected >= halfOfRings)
        {
            starObject1.SetActive(true);
            starObject2.SetActive(true);
            if(GameInit.instance.noOfStars[level-1] < 3)
                GameInit.instance.noOfStars[level -1] = 2;
        }
        else
        {
            starObject1.SetActive(true);
            if (GameInit.instance.noOfStars[level-1] < 2)
                GameInit.instance.noOfStars[level -1] = 1;
        }
        if (ShowTrophy())
            trophyCanvas.SetActive(true);
        
        levelCompletePanel.SetActive(true);
        pauseButton.SetActive(false);
    }

    public void GameOver(string titleMessage, int ringsCollected)
    {
        Time.timeScale = 0;
        if (!objectManager.AdWatched)
        {
            objectManager.ShowAdChoice(titleMessage);
        }
        else
        {
            objectManager.PlayGameOverSound();
            levelCompleteTitle.text = titleMessage;
            levelScoreText.text = "Score: " + scoreText.text;
            levelCompleteText.text = "\nRings Collected: " + ringsCollected + " of " + numberOfRings + "\nRings Required: " + objectManager.passMark;
            nextButton.SetActive(false);
            levelCompletePanel.SetActive(true);
            pauseButton.SetActive(false);

        }
    }
}

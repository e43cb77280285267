using UnityEngine;
using UnityEngine.UI;

public class PlayerScore : MonoBehaviour
{
    public float numberOfRings;
    float totalRings;
    public int ringsCollected;
    public CountdownController countdownController;
    public int currentScore;
    public float countdownTime = 10f;
  
    Text ringText;
    Text scoreText;
    public GameManager gameManager;
    public ObjectManager objectManager;         // Reference to the object manager playing the sound effects.


    public bool nextLevel;                      // Whether the next level button can appear or not.

    public GameObject scorePrefab;              // Text Prefab spawned when viewing score for collecting ring, hitting a bird.

    public GameObject pausePanel;               // UI panel when pausing the game.
    public GameObject areYouSurePanel;          // UI panel when pressing 'Quit' button.
    public bool isPaused;                       // Is game paused?
    Animator anim;
    AccelerometerInput accelerometerInput;
    Canvas canvasUI;                          // Reference to the Canvas, where score text will appear.
    RectTransform canvasUIRect;               // Reference to the Canvas, where score text will appear.
    PlayerHealth playerHealth;
    int currPos;                                // Usie this to iterate when views move around screeen. 4 Combinations of this.

    void Start()
    {
        // Get Components.
        anim = GetComponent<Animator>();
        accelerometerInput = GetComponent<AccelerometerInput>();
        // Get score UI handler.
        scoreText = GameObject.Find("ScoreText").GetComponent<Text>();
        ringText = GameObject.Find("RingText").GetComponent<Text>();
        // Get canvas UI handler.
        canvasUI = GameObject.FindGameObjectWithTag("LevelCanvas").GetComponent<Canvas>();
        // Get canvas UI handler Rect transform. 
        canvasUIRect = canvasUI.GetComponent<RectTransform>();

        pausePanel.SetActive(false);
        areYouSurePanel.SetActive(false);

        playerHealth = GetComponent<PlayerHealth>();

        totalRings = numberOfRings;
    }

    public void PauseGameforTutorial(GameObject panelToShow)
    {
        Time.timeScale = 0f;
        objectManager.StopSounds();
        panelToShow.SetActive(true);
        isPaused = true;
    }

    public void ContinueGameFromTutoral(GameObject panelToHide)
    {
        Time.timeScale = 1f;
        panelToHide.SetActive(false);
        isPaused = false;
        objectManager.StartSounds();
    }


    public void PauseGame()
    {
        Time.timeScale = 0f;
        objectManager.StopSounds();
        pausePanel.SetActive(true);
        isPaused = true;
    }

    public void ContinueGame()
    {
        Time.timeScale = 1f;
        pausePanel.SetActive(false);
        isPaused = false;
        objectManager.StartSounds();
    }

    public void RingDestroyed()
    {
        numberOfRings--;
        ringText.text = ringsCollected.ToString() + " of " + totalRings.ToString() + " collected";
        if (numberOfRings == 0)
        {
            if (playerHealth.isDead || countdownController.timeRunOut)
                return;


            nextLevel = true;

            anim.SetBool("Diving", false);
            accelerometerInput.enabled = false;

            transform.eulerAngles = new Vector3(0, 0, 0);
            anim.SetTrigger("Backflip");

            objectManager.PlayYeahSound();

            Invoke("NextLevel", 2.0f);
        }
    }
    void NextLevel()
    {
        if (ringsCollected == 0)
        {
            // No rings collected, game over without offering the ad.
            objectManager.AdWatched = true;
            GameManager.instance.GameOver("You didn't collect enough rings!",ringsCollected);
            
        }
        else
        {
            GameManager.instance.NextLevel(ringsCollected, currentScore);
        }
    }

    public void DiamondCollect()
    {
        if (nextLevel)
            return;
        objectManager.PlayDiamondCollectSound();
        currentScore = currentScore + 500;
        scoreText.text = currentScore.ToString();
    }

    public void RingCollect()
    {
        if (nextLevel)
            return;


        objectManager.PlayRingCollectSound();


        currentScore = currentScore + 100;
        ringsCollected++;
        if (ringsCollected == 1)
        {
            //Start Countdown for the rest of the rings.
            objectManager.StartSpawningDiamonds();
            countdownController.StartCoroutine(countdownController.StartCountdown(countdownTime));
        }
        else
        {
            countdownController.RestartTimer(countdownTime + 1);
        }
        scoreText.text = currentScore.ToString();

    }

    public void ShowScore(string collidedWith)
    {
        GameObject textObject;

        Vector2[] ScorePosToSpawn = new Vector2[4]; // Create 4 combinations.
        ScorePosToSpawn[0] = new Vector2((canvasUIRect.position.x / 3), 0);
        ScorePosToSpawn[1] = new Vector2((canvasUIRect.position.x / 3), (canvasUIRect.position.y / 3));
        ScorePosToSpawn[2] = new Vector2((canvasUIRect.position.x / 3) * -1, 0);
        ScorePosToSpawn[3] = new Vector2((canvasUIRect.position.x / 3) * -1, (canvasUIRect.position.y / 3)); 

        Vector2 ViewportPosition = Camera.main.ScreenToViewportPoint(new Vector2(0, 0));

        textObject = Instantiate(scorePrefab, new Vector2(0,0), new Quaternion(0, 0, 0, 0), canvasUI.transform); // Spawn point of score on screen.
        RectTransform uiPos = textObject.GetComponent<RectTransform>();

        uiPos.anchoredPosition = ScorePosToSpawn[currPos]; // Current position of where Text should appear. 

        if (currPos == 3)
        {
            currPos = 0; // If max combintation is reached, return to first position and start combinations
            // again when text is spawned.
        }
        else
        {
            currPos++; // Move to next combination when text is spawned.
        }
        // Depending on what player hit, show seperate scores and colours.
        switch (collidedWith)
        {
            case "ring":
                textObject.GetComponent<ScoreTextController>().ShowScore("100", new Color(0.9960785f, 0.854902f, 0.145098f)); // Yellow
                break;
            case "bird":
                textObject.GetComponent<ScoreTextController>().ShowScore("-50", new Color(0.8980392f, 0.1176471f, 0.07843138f)); // Red
                break;
            case "diamond":
                textObject.GetComponent<ScoreTextController>().ShowScore("500", new Color(0.254902f, 0.9294118f, 0.9529412f)); // Cyan
                break;
        }
    }

    public void BirdHit()
    {
        objectManager.PlayBitdHitSound();

        currentScore = currentScore - 50;
        scoreText.text = currentScore.ToString();
    }
}

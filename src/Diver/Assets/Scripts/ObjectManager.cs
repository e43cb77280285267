using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class ObjectManager : MonoBehaviour
{
    public enum MovePlayer { OutOfScreen, OnScreen }

    public GameObject ringPrefab;               // Ring prefab, carrying its own left and right arrows.
    public GameObject arrowPrefab;              // Arrow at the bottom edge, under each ring coming up.
    public GameObject birdPrefab;               // Bird prefab.
    public GameObject diamondPrefab;            // Diamond prefab.
    public GameObject lifePrefab;               // Life orb prefab.
    public GameObject adChoicePanel;            // Panel offering an ad for a second chance.
    public Text adChoiceTitle;                  // Title of the ad choice panel.
    public AudioClip ringCollectSound, diamondCollectSound, birdHitSound, lifeCollectSound;
    public AudioClip yeahSound, levelCompleteSound, gameOverSound, tickTockSound;
    public float riseSpeed = 2.5f;              // Speed everything rises past the falling player.
    public float ringDelay = 3f;                // Delay between each ring.
    public float diamondDelay = 4f;             // Delay between each diamond.
    public float lifeDelay = 8f;                // Delay between each life orb.

    public int noOfRings;                       // Total number of rings on this level.
    public int passMark;                        // Rings required on this level.
    public bool AdWatched;                      // Second chance taken or refused, only one per level.
    float birdDelay;                            // Delay between each bird.
    string adTitle;                             // Game over message waiting behind the ad choice.
    Vector3 playerPosition;                     // Where the player was before leaving the screen.
    GameObject player;
    PlayerScore playerScore;
    PlayerHealth playerHealth;
    AccelerometerInput accelerometerInput;
    CountdownController countdownController;
    CameraController cameraController;
    Camera mainCamera;
    AudioSource audioSource;

    // Rings, required rings and delay between birds (seconds) for levels 1 to 30.
    static readonly float[,] levels =
    {
        { 5, 3, 6f }, { 6, 3, 6f }, { 6, 4, 5.5f }, { 7, 4, 5.5f }, { 7, 5, 5f },
        { 8, 5, 5f }, { 8, 5, 4.5f }, { 9, 6, 4.5f }, { 9, 6, 4f }, { 10, 7, 4f },
        { 10, 7, 4f }, { 11, 7, 3.5f }, { 11, 8, 3.5f }, { 12, 8, 3.5f }, { 12, 9, 3f },
        { 13, 9, 3f }, { 13, 9, 3f }, { 14, 10, 2.5f }, { 14, 10, 2.5f }, { 15, 11, 2.5f },
        { 15, 11, 2.5f }, { 16, 12, 2f }, { 16, 12, 2f }, { 17, 12, 2f }, { 17, 13, 2f },
        { 18, 13, 1.5f }, { 18, 14, 1.5f }, { 19, 14, 1.5f }, { 19, 15, 1.5f }, { 20, 16, 1f }
    };

    void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        playerScore = player.GetComponent<PlayerScore>();
        playerHealth = player.GetComponent<PlayerHealth>();
        accelerometerInput = player.GetComponent<AccelerometerInput>();
        countdownController = GameObject.FindGameObjectWithTag("TimerText").GetComponent<CountdownController>();
        mainCamera = Camera.main;
        cameraController = mainCamera.GetComponent<CameraController>();
        audioSource = GetComponent<AudioSource>();
    }

    // Get this level's settings from the table.
    public void LevelSettings()
    {
        int row = GameManager.instance.level - 1;
        noOfRings = (int)levels[row, 0];
        passMark = (int)levels[row, 1];
        birdDelay = levels[row, 2];
    }

    // Begin spawning rings, birds and life orbs.
    public void StartGame()
    {
        StartCoroutine(SpawnRings());
        StartCoroutine(SpawnBirds());
        StartCoroutine(SpawnLives());
    }

    // Diamonds come once the first ring is collected.
    public void StartSpawningDiamonds()
    {
        StartCoroutine(SpawnDiamonds());
    }

    IEnumerator SpawnRings()
    {
        for (int i = 0; i < noOfRings && !playerScore.nextLevel; i++)
        {
            GameObject ringObject = Spawn(ringPrefab, Random.Range(-0.4f, 0.4f) * ViewWidth());
            Ring ring = ringObject.GetComponent<Ring>();
            ring.RingMoving = true;
            // Show an arrow at the bottom edge where the ring will come in.
            Vector3 arrowPosition = new Vector3(ringObject.transform.position.x, mainCamera.transform.position.y - mainCamera.orthographicSize + 0.5f, 0);
            GameObject arrow = Instantiate(arrowPrefab, arrowPosition, Quaternion.identity);
            arrow.GetComponent<ArrowController>().ringObject = ringObject;
            ring.ArrowObject = arrow;
            yield return new WaitForSeconds(ringDelay);
        }
    }

    IEnumerator SpawnBirds()
    {
        while (!playerScore.nextLevel)
        {
            yield return new WaitForSeconds(birdDelay);
            // Birds come in from either side below the view and cross sideways.
            float side = Random.Range(0, 2) == 0 ? -1f : 1f;
            Bird bird = Spawn(birdPrefab, side * (ViewWidth() / 2 + 1)).GetComponent<Bird>();
            bird.BirdDirection = side < 0 ? "Right" : "Left";
            bird.BirdFlying = true;
            bird.rb.velocity = new Vector2(-side * bird.speed, riseSpeed);
        }
    }

    IEnumerator SpawnDiamonds()
    {
        while (!playerScore.nextLevel)
        {
            Spawn(diamondPrefab, Random.Range(-0.4f, 0.4f) * ViewWidth());
            yield return new WaitForSeconds(diamondDelay);
        }
    }

    IEnumerator SpawnLives()
    {
        while (!playerScore.nextLevel)
        {
            yield return new WaitForSeconds(lifeDelay);
            Spawn(lifePrefab, Random.Range(-0.4f, 0.4f) * ViewWidth());
        }
    }

    // Spawn just below the view, rising, and pushed like everything else while the player dives.
    GameObject Spawn(GameObject prefab, float x)
    {
        Vector3 view = mainCamera.transform.position;
        GameObject spawned = Instantiate(prefab, new Vector3(view.x + x, view.y - mainCamera.orthographicSize - 1f, 0), Quaternion.identity);
        Rigidbody2D body = spawned.GetComponent<Rigidbody2D>();
        body.velocity = new Vector2(0, riseSpeed);
        if (accelerometerInput.isDiving)
            body.AddRelativeForce(new Vector2(0, accelerometerInput.diveSpeed));
        return spawned;
    }

    float ViewWidth()
    {
        return 2 * mainCamera.orthographicSize * Screen.width / Screen.height;
    }

    public void PlayRingCollectSound() { audioSource.PlayOneShot(ringCollectSound); }
    public void PlayDiamondCollectSound() { audioSource.PlayOneShot(diamondCollectSound); }
    public void PlayBitdHitSound() { audioSource.PlayOneShot(birdHitSound); }
    public void PlayLifeCollectSound() { audioSource.PlayOneShot(lifeCollectSound); }
    public void PlayYeahSound() { audioSource.PlayOneShot(yeahSound); }
    public void PlayLevelCompleteSound() { audioSource.PlayOneShot(levelCompleteSound); }
    public void PlayGameOverSound() { audioSource.PlayOneShot(gameOverSound); }
    public void PlayTickTock() { audioSource.PlayOneShot(tickTockSound); }

    // Pause and resume the sounds.
    public void StopSounds() { audioSource.Pause(); }
    public void StartSounds() { audioSource.UnPause(); }

    public void movePlayer(MovePlayer move)
    {
        if (move == MovePlayer.OutOfScreen)
        {
            // Stop the camera following and put the player below the view.
            cameraController.followPlayer = false;
            playerPosition = player.transform.position;
            player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            player.transform.position = playerPosition + new Vector3(0, -2 * mainCamera.orthographicSize, 0);
        }
        else
        {
            // Put the player back and follow again.
            player.transform.position = playerPosition;
            cameraController.offset = cameraController.transform.position - playerPosition;
            cameraController.followPlayer = true;
        }
    }

    // Offer an ad for a second chance; the title is the game over message.
    public void ShowAdChoice(string title)
    {
        adTitle = title;
        adChoiceTitle.text = title;
        adChoicePanel.SetActive(true);
    }

    public void WatchAd()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = AdFinished;
        Advertisement.Show("rewardedVideo", options);
    }

    void AdFinished(ShowResult result)
    {
        if (result != ShowResult.Finished)
        {
            SkipAd();
            return;
        }
        AdWatched = true;
        adChoicePanel.SetActive(false);
        Time.timeScale = 1f;
        if (playerHealth.isDead)
        {
            // Full health, control and the screen back.
            playerHealth.isDead = false;
            playerHealth.currentHealth = playerHealth.startingHealth;
            playerHealth.healthSlider.value = playerHealth.currentHealth;
            accelerometerInput.enabled = true;
            movePlayer(MovePlayer.OnScreen);
        }
        if (countdownController.timeRunOut)
            countdownController.StartCoroutine(countdownController.StartCountdown(playerScore.countdownTime));
    }

    public void SkipAd()
    {
        AdWatched = true;
        adChoicePanel.SetActive(false);
        GameManager.instance.GameOver(adTitle, playerScore.ringsCollected);
    }
}

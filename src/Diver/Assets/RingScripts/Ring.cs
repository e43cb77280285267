using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ring : MonoBehaviour
{
    public Rigidbody2D rb;                      // Rigidbody Component handler.
    bool ringMoving;                            // Currently moving across screen adding force.
    public bool onScreen;                       // Is it on screen?

    GameObject playerObject;                    // Handler for player gameobject.

    public GameObject arrowGenL;                // Gameobject attached to canvas, where left arrow will spawn.
    public GameObject arrowGenR;                // Gameobject attached to canvas, where right arrow will spawn.
    public GameObject leftArrow;                // Left arrow prefab, attached to cavas and parents set to the left side gameobject arrowGenL.
    public GameObject rightArrow;               // Right arrow prefab, attached to cavas and parents set to the right side gameobject arrowGenR.

    public PlayerScore playerScore;             // Player score script, handling scores and UI.
    public PlayerHealth playerHealth;           // Player Health script, handling health.
    public CountdownController countdownController;    // Timer Controller script.
    
    public bool isCollected;                    // Shows whether ring has been collected, waiting for animation to finish.
    Animator anim;                              // Animator component.
    GameObject arrowObject;                     // handler for spawning arrow, if not on screen.

    public bool RingMoving
    {
        get { return ringMoving; }
        set { ringMoving = value; }
    }

    public GameObject ArrowObject
    {
        get { return arrowObject; }
        set { arrowObject = value; }
    }

    void Start()
    {
        anim = GetComponent<Animator>();
        playerObject = GameObject.FindGameObjectWithTag("Player");
        playerScore = playerObject.GetComponent<PlayerScore>();
        playerHealth = playerObject.GetComponent<PlayerHealth>();
        countdownController = GameObject.FindGameObjectWithTag("TimerText").GetComponent<CountdownController>();
        // Find both arrow gameobjects.
        arrowGenL = GameObject.FindGameObjectWithTag("LeftArrowGen");
        arrowGenR = GameObject.FindGameObjectWithTag("RightArrowGen");
    }

    void Update()
    {
        // Get current viewpoint position of ring in game.
        Vector2 onScreenPos = Camera.main.WorldToViewportPoint(this.transform.position);

        // Check if ring is on screen.
        onScreen = onScreenPos.x > 0 && onScreenPos.x < 1;

        // Move arrow to left side.
        leftArrow.transform.position = arrowGenL.transform.position;

        // Move arrow to right side.
        rightArrow.transform.position = arrowGenR.transform.position;


        if (!onScreen)
        {
            // Not on screen, check where it is and render arrow to show player direction.
            if (this.transform.position.x < Camera.main.transform.position.x)
            {
                // On left side of screen, show arrow. 
                if (!leftArrow.GetComponent<Renderer>().enabled)
                {
                    leftArrow.GetComponent<Renderer>().enabled = true;
                }
            }
            else
            {
                // On right side of screen, show arrow.
                if (!rightArrow.GetComponent<Renderer>().enabled)
                {
                    rightArrow.GetComponent<Renderer>().enabled = true;
                }
            }
        }
        else
        {
            // Ring is on screen, remove any arrows.
            if (leftArrow.GetComponent<Renderer>().enabled)
            {
                leftArrow.GetComponent<Renderer>().enabled = false;
            }
            if (rightArrow.GetComponent<Renderer>().enabled)
            {
                rightArrow.GetComponent<Renderer>().enabled = false;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D hitInfo)
    {
        if (isCollected)
            return; // Already been collided with once.

        if (hitInfo.name == "Player")
        {
            // dont allow ring to be collected if player or timer is out / collided before.
            if (playerScore.nextLevel || playerHealth.isDead || countdownController.timeRunOut)
                return;
            // Set collected to true, then destroy self after animation ends.
            isCollected = true;
            anim.SetTrigger("Collected");
            playerScore.RingCollect();
            playerScore.RingDestroyed();
            playerScore.ShowScore("ring");
            StartCoroutine(KillMe());
        }

        if (hitInfo.name == "Arrow(Clone)")
        {
            // Don't spawn left right arrows, destroy off screen.
            Destroy(arrowObject);
        }
    }
    IEnumerator KillMe()
    {
        yield return new WaitForSeconds(0.5f);
        // Destroy this ring and arrow (if it exists).
        Destroy(gameObject);
        Destroy(ArrowObject);

    }
    void OnDestroy()
    {
    }
}

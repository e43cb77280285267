using UnityEngine;
using UnityEngine.UI;

public class PlayerHealth : MonoBehaviour
{
    public int startingHealth = 100;                            // The amount of health the player starts the game with.
     
    public int currentHealth;                                   // The current health the player has.
    public Slider healthSlider;
    public Image damageImage;                                   // Reference to an image to flash on the screen on being hurt.
    public AudioClip deathClip;
    public GameObject playerObj;                                // Reference to the player object.
    public ObjectManager objectManager;
    PlayerScore playerScore;
    Animator anim;                                              // Reference to the Animator component.
    AudioSource playerAudio;
    AccelerometerInput accelerometerInput;                      // Reference to the script managing the player's movement.
    public bool isDead;
    bool damaged;                                               // True when the player gets damaged.
    public float flashSpeed = 5f;                               // The speed the damageImage will fade at.
    public Color flashColour = new Color(1f, 0f, 0f, 0.1f);     // The colour the damageImage is set to, to flash.


    void Awake ()
    {
        // Setting up the references.
        anim = GetComponent <Animator> ();
        playerAudio = GetComponent <AudioSource> ();
        accelerometerInput = GetComponent <AccelerometerInput> ();
        playerScore = GetComponent <PlayerScore> ();
        // Set the initial health of the player.
        currentHealth = startingHealth;

    }


    void Update ()
    {
        // If the player has just been damaged...
        if (damaged)
        {
            // ... set the colour of the damageImage to the flash colour.
            damageImage.color = flashColour;
        }
        // Otherwise...
        else
        {
            // ... transition the colour back to clear.
            damageImage.color = Color.Lerp (damageImage.color, Color.clear, flashSpeed * Time.deltaTime);
        }

        // Reset the damaged flag.
        damaged = false;
    }

    public void LifeCollect()
    {
        if (playerScore.nextLevel)
            return;
        objectManager.PlayLifeCollectSound();
        
            if (currentHealth <= 75)
            {
                currentHealth = currentHealth + 25;
            }
        healthSlider.value = currentHealth;

    }


    public void TakeDamage (int amount)
    {
        // Set the damaged flag so the screen will flash.
        damaged = true;

        // Reduce the current health by the damage amount.
        currentHealth -= amount;

        // Set the health bar's value to the current health.
        healthSlider.value = currentHealth;

        // If the player has lost all it's health and the death flag hasn't been set yet...
        if (currentHealth <= 0 && !isDead)
        {
            Death ();
        }
    }


    void Death ()
    {
        // Set the death flag so this function won't be called again.
        isDead = true;

        // The player should no longer be able to move.
        accelerometerInput.enabled = false;

        playerObj.transform.eulerAngles = new Vector3(0, 0, 0);
        // Tell the animator that the player is dead.
        anim.SetTrigger ("Dead");
        // Move the player out of the screen.
        objectManager.movePlayer(ObjectManager.MovePlayer.OutOfScreen);
        Invoke("GameOver", 5f);
    }
    void GameOver()
    { 
        GameManager.instance.GameOver("You died!", playerScore.ringsCollected);
    }
}

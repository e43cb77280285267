/*
 * Damages the player once when the player enters this bird's trigger, records a bird hit and shows
 * its score. Nothing happens if the level is finished, the player is dead or the timer has run
 * out.
 */
using UnityEngine;

public class Bird : MonoBehaviour {
    PlayerScore playerScore;
	public float speed = 20f;
	public int attackDamage = 10;
	public Rigidbody2D rb;
	GameObject player;
	PlayerHealth playerHealth;
	public float timeBetweenAttacks;
	bool attackRange;
	float timer;
	Animator playerAnim;
	Animator birdAnim;
	CountdownController countdownController;
    /// <summary>
    /// Set on the first counted hit so the same bird cannot damage the player again.
    /// </summary>
    private bool hitOnce = false;

	string birdDirection;
	public string BirdDirection{
		get{ return birdDirection; }
		set{ birdDirection = value; }
	}

	bool birdFlying;
	public bool BirdFlying{
		get{ return birdFlying; }
		set{ birdFlying = value; }
	}

	void Awake(){
		// Awake throws if no object is tagged Player or TimerText.
		player = GameObject.FindGameObjectWithTag ("Player");
        playerScore = player.GetComponent<PlayerScore>();
        countdownController = GameObject.FindGameObjectWithTag("TimerText").GetComponent<CountdownController>();

        playerHealth = player.GetComponent<PlayerHealth> ();
		playerAnim = player.GetComponent<Animator> ();
		birdAnim = GetComponent<Animator> ();
	}

	void OnTriggerEnter2D(Collider2D hitInfo){
        if (hitOnce)
        {
            return;
        }
		// Matches by GameObject name, not tag, so the player object must be named Player.
		if (hitInfo.name == "Player") {
            if (playerScore.nextLevel || playerHealth.isDead || countdownController.timeRunOut)
            {
                return;
            }
            hitOnce = true;
            playerHealth.TakeDamage (attackDamage);
			player.GetComponent<PlayerScore>().BirdHit ();
			playerScore.ShowScore ("bird");
		}
	}

	void OnTriggerExit2D(Collider2D collision){
		if (collision.name == "Player") {
			attackRange = false;
		}
	}

}

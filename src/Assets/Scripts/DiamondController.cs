/*
 * Collects the diamond the first time the player touches it while play is active. It plays the
 * Collected animation, adds the diamond to the score and destroys the object half a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DiamondController : MonoBehaviour {
	bool collectedOnce = false;
	public GameObject playerObject;
	public PlayerScore playerScore;
    public PlayerHealth playerHealth;
    public CountdownController countdownController;
    Animator anim;

    void Start () {
        anim = GetComponent<Animator>();

        // Start replaces any inspector references with those found on the tagged Player and
        // TimerText objects.
        playerObject = GameObject.FindGameObjectWithTag("Player");
        playerScore = playerObject.GetComponent<PlayerScore>();
        playerHealth = playerObject.GetComponent<PlayerHealth>();
        countdownController = GameObject.FindGameObjectWithTag("TimerText").GetComponent<CountdownController>();
    }

    void OnTriggerEnter2D (Collider2D hitInfo) {
		if (collectedOnce) {
			return;
		}
		if (hitInfo.name == "Player") {
            if (playerScore.nextLevel || playerHealth.isDead || countdownController.timeRunOut)
			{
				return;
			}
			collectedOnce = true;
			anim.SetTrigger ("Collected");
			playerScore.DiamondCollect ();
			playerScore.ShowScore ("diamond");
			StartCoroutine (KillMe ());
		}
	}

	/// <summary>
	/// The delay lets the Collected animation play before the object is removed.
	/// </summary>
	IEnumerator KillMe(){
		yield return new WaitForSeconds (0.5f);
		Destroy (this.gameObject);
	}
}

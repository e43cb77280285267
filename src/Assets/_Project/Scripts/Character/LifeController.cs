using UnityEngine;
using System.Collections;

public class LifeController : MonoBehaviour
{
    public GameObject playerObject;
    public PlayerScore playerScore;
    public PlayerHealth playerHealth;
    public CountdownController countdownController;
    Animator anim;
    bool collectedOnce;

    void Start()
    {
        anim = GetComponent<Animator>();

        // gets necessary player components
        playerObject = GameObject.FindGameObjectWithTag("Player");
        playerScore = playerObject.GetComponent<PlayerScore>();
        playerHealth = playerObject.GetComponent<PlayerHealth>();

        countdownController = GameObject.FindGameObjectWithTag("TimerText").GetComponent<CountdownController>();
    }

    // if player collides with life orb, collects the life and destroys itself
    void OnTriggerEnter2D(Collider2D hitInfo)
    {
        // optimisation method for useless calculations
        if(collectedOnce) { return; }

        if(hitInfo.name == "Player")
        {
            // prevents player from collecting life orbs after score/timer has run out
            if(playerScore.nextLevel || playerHealth.isDead || countdownController.timeRunOut) { return; }
            collectedOnce = true;
            anim.SetTrigger("Collected");
            playerHealth.LifeCollect();
            StartCoroutine(KillMe());
        }    
    }

    IEnumerator KillMe()
    {
        yield return new WaitForSeconds(.5f);
        Destroy(this.gameObject);
    }
}

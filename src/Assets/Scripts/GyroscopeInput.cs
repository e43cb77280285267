/*
 * Reads the device's gyroscope, accelerometer, touches and the "Dive" button each frame to tilt,
 * push and dive the player. While diving, it keeps the player upright and swaps to the diving
 * collider. On the first frame of a dive it pushes every tagged bird, ring, diamond and life body
 * once and sets a faster midground scroll. On the first frame after a dive it pushes them the
 * opposite way and restores the normal scroll. Input is ignored while setup, a level change,
 * death, timeout or pause is flagged.
 */
using UnityEngine;

public class GyroscopeInput : MonoBehaviour {
	
	void Start(){

		transform.localRotation = new Quaternion (0f, 0f, Input.gyro.attitude.z, 0);
        previousEulerAngles = transform.eulerAngles;
        m_Rigidbody2D = GetComponent<Rigidbody2D>();
        // Needs an object tagged "TimerText" with a CountdownController; if none exists, the
        // lookup returns null and this line throws.
        countdownController = GameObject.FindGameObjectWithTag("TimerText").GetComponent<CountdownController>();
    }

	Vector3 previousEulerAngles = new Vector3();
    Vector3 originalPos;
    public PlayerScore playerScore;
    public PlayerHealth playerHealth;
    CountdownController countdownController;
    Rigidbody2D m_Rigidbody2D;
	public bool isDiving;
	public Animator animator;
    private Touch touch;

    public PolygonCollider2D pColliderNormal;
    public PolygonCollider2D pColliderDiving;
    public float moveSpeed;
	bool midDiving;
    public float diveSpeed;
	public BackgroundScroller backgroundObject;
	public BackgroundScroller midgroundObject;
	float zRotation;

	public float verticalScrollSpeed = -0.25f;
	public float verticalDiveSpeed = -0.5f;

	/// <summary>
	/// Starts true so the first frame without a dive applies no reverse push. The two flags let
	/// each transition's pushes run only once until the state flips again.
	/// </summary>
	bool midFalling = true;

	void Update () {
		previousEulerAngles = transform.eulerAngles;
		Vector3 rotationVector = Input.gyro.rotationRateUnbiased;

        if (GameManager.instance.doingSetup || playerScore.nextLevel || playerHealth.isDead || countdownController.timeRunOut || playerScore.isPaused)
        {
            isDiving = false;
            animator.SetBool("Diving", isDiving);
            transform.eulerAngles = new Vector3(0, 0, 0);
            return;
        }
        if (Input.GetButton ("Dive")) {
			isDiving = true;
		} else {
			isDiving = false;
		}
		animator.SetBool ("Diving", isDiving);

        // Only one collider is active at a time, matching the diving or normal pose.
        pColliderDiving.enabled = isDiving;
        pColliderNormal.enabled = !isDiving;

        Vector3 newRotation;
        if (Input.touchCount > 0)
        {
            touch = Input.GetTouch(0);
            // The integer division gives the top-right corner region: with a 1080x1920 screen,
            // touches at x at least 960 and y at least 1680 skip the rest of the frame, so no tilt
            // or force is applied.
            if (touch.position.x >= Screen.width / 9 * 8)
            {
                if (touch.position.y >= Screen.height / 8 * 7)
                {
                    return;
                }
            }
        }
        if (isDiving) {
			// Objects spawned after this point miss the dive push, and later receive the reverse
			// push without it.
			if (!midDiving) {
				midDiving = true;
				midFalling = false;

				//ANIMATE ALL BIRDS
				GameObject[] birds = GameObject.FindGameObjectsWithTag ("Bird");
				foreach (GameObject g in birds) {
					g.GetComponent<Rigidbody2D> ().AddRelativeForce (new Vector2 (0, diveSpeed));
				}
				//ANIMATE RINGS
				GameObject[] rings = GameObject.FindGameObjectsWithTag ("Ring");
				foreach (GameObject g in rings) {
					g.GetComponent<Rigidbody2D> ().AddRelativeForce (new Vector2 (0, diveSpeed));
				}
				//ANIMATE DIAMONDS
				GameObject[] diamonds = GameObject.FindGameObjectsWithTag ("Diamond");
				foreach (GameObject g in diamonds) {
					g.GetComponent<Rigidbody2D> ().AddRelativeForce (new Vector2 (0, diveSpeed));
				}
                //ANIMATE LIFE
                GameObject[] lifes = GameObject.FindGameObjectsWithTag("Life");
                foreach (GameObject g in lifes)
                {
                    g.GetComponent<Rigidbody2D>().AddRelativeForce(new Vector2(0, diveSpeed));
                }
                //SCROLL BG
                midgroundObject.desiredVerticalScrollSpeed = verticalDiveSpeed;
			}

			//Keep player rotation straight while diving
			transform.eulerAngles = new Vector3 (0, 0, 0);

		} else {
			// The push uses the negated diveSpeed, cancelling the dive push for objects that
			// received both.
			if (!midFalling) {
				midFalling = true;
				midDiving = false;

				//ANIMATE ALL BIRDS
				GameObject[] birds = GameObject.FindGameObjectsWithTag ("Bird");
				foreach (GameObject g in birds) {
					g.GetComponent<Rigidbody2D> ().AddRelativeForce (new Vector2 (0, diveSpeed * -1));
				}
				//ANIMATE RINGS
				GameObject[] rings = GameObject.FindGameObjectsWithTag ("Ring");
				foreach (GameObject g in rings) {
					g.GetComponent<Rigidbody2D> ().AddRelativeForce (new Vector2 (0, diveSpeed * -1));
				}
				//ANIMATE DIAMONDS
				GameObject[] diamonds = GameObject.FindGameObjectsWithTag ("Diamond");
				foreach (GameObject g in diamonds) {
					g.GetComponent<Rigidbody2D> ().AddRelativeForce (new Vector2 (0, diveSpeed * -1));
				}
                //ANIMATE LIFE
                GameObject[] lifes = GameObject.FindGameObjectsWithTag("Life");
                foreach (GameObject g in lifes)
                {
                    g.GetComponent<Rigidbody2D>().AddRelativeForce(new Vector2(0, diveSpeed * -1));
                }
                //SCROLL BG
                midgroundObject.desiredVerticalScrollSpeed = verticalScrollSpeed;
			}

            // Adds the raw rate each frame, not scaled by frame time, so tilt speed depends on
            // frame rate.
            zRotation += Input.gyro.rotationRateUnbiased.z;

            newRotation.z = zRotation;
            newRotation.y = 0;
            newRotation.x = 0;

            if (newRotation.z > 35)
            {
                newRotation.z = 35;
            }
            else if (newRotation.z < -35)
            {
                newRotation.z = -35;
            }
            // Storing the clamped value stops wind-up: 34 plus a rate of 3 gives 37, which becomes
            // 35, so turning back responds at once.
            zRotation = newRotation.z;
            transform.eulerAngles = newRotation;

            // The accelerometer vector converts to Vector2, dropping z, and is scaled by moveSpeed
            // into a force each non-diving frame.
            m_Rigidbody2D.AddForce(Input.acceleration * moveSpeed);
        }
        

	}
}

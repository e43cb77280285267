/*
 * Drives the player each frame from device input: a held Dive button switches the animator, the
 * active collider and gives every bird, ring, diamond and life body a one-time push. While not
 * diving, device acceleration pushes the player and sideways tilt rotates it within 35 degrees
 * either side of upright. midDiving and midFalling make the push and the midground scroll-speed
 * change happen only on the frame the state flips, with the opposite force on the way back. Update
 * stops early and straightens the player while setup runs, the level has ended, the player is
 * dead, time is out or the game is paused.
 */
using UnityEngine;

public class AccelerometerInput : MonoBehaviour {

	public float moveSpeed;
	public Animator animator;
	public bool isDiving;
	private Rigidbody2D m_Rigidbody2D;
	public ObjectManager objectManager;
	float tiltValue;
	public BackgroundScroller backgroundObject;
	public BackgroundScroller midgroundObject;
	bool midDiving;
    public  float diveSpeed;
    public PlayerScore playerScore;
    public PlayerHealth playerHealth;
    CountdownController countdownController;
    private Touch touch;

    public PolygonCollider2D pColliderNormal;
    public PolygonCollider2D pColliderDiving;

	public float verticalScrollSpeed = -0.25f;
	public float verticalDiveSpeed = -0.5f;

	/// <summary>
	/// Degrees added per frame for a tilt value of 1.
	/// </summary>
	float ROTATE_AMOUNT = 2.0f;
	/// <summary>
	/// Starts true so the first non-diving frame does not apply the release force before any dive
	/// has happened.
	/// </summary>
	bool midFalling = true;

	void Awake(){
		Input.gyro.enabled = true;
		 m_Rigidbody2D = GetComponent<Rigidbody2D>();
        // Awake throws if no object is tagged TimerText.
        countdownController = GameObject.FindGameObjectWithTag("TimerText").GetComponent<CountdownController>();
	}

	void Update () {
        if (GameManager.instance.doingSetup || playerScore.nextLevel || playerHealth.isDead || countdownController.timeRunOut || playerScore.isPaused) {
            isDiving = false;
            animator.SetBool("Diving", isDiving);
            transform.eulerAngles = new Vector3(0, 0, 0);
            return;
        }
        if (Input.touchCount > 0)
        {
            touch = Input.GetTouch(0);
            // Integer division: on a 1080×1920 screen a touch with x ≥ 960 and y ≥ 1680 lies in
            // the top-right corner, and all movement is skipped for this frame.
            if (touch.position.x >= Screen.width / 9 * 8)
            {
                if (touch.position.y >= Screen.height / 8 * 7)
                {
                    return;
                }
            }
        }
        if (Input.GetButton ("Dive")) {
			isDiving = true;
		} else {
			isDiving = false;
		}

		animator.SetBool ("Diving", isDiving);

        // Exactly one of the two colliders is active, matching the dive pose.
        pColliderDiving.enabled = isDiving;
        pColliderNormal.enabled = !isDiving;

        if (isDiving) {
			// Runs once per dive start; later dive frames only hold the rotation at zero.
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
			// Runs once when diving ends, pushing the same tagged bodies with the opposite force
			// and restoring the normal midground speed.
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
			// Acceleration moves the player only on non-diving frames.
			m_Rigidbody2D.AddForce (Input.acceleration * moveSpeed);

			tiltValue = GetTiltValue ();



			Vector3 currDirection = transform.eulerAngles;
			// A tilt inside the dead zone leaves the rotation unchanged.
			if (tiltValue == 0) {
				return;
			}
			float currRotation = currDirection.z + tiltValue * ROTATE_AMOUNT;


			// eulerAngles.z lies in 0–360, so below 35 or above 325 means within 35 degrees of
			// upright; for example, z 34 plus 2 gives 36, which falls to the else-if and snaps to
			// 35.
			if (currRotation < 35 || currRotation > 325) {
				transform.eulerAngles = new Vector3 (currDirection.x, currDirection.y, currRotation);
			} else if (currRotation < 180) {
				Debug.Log ("Default left angle");
				transform.eulerAngles = new Vector3 (currDirection.x, currDirection.y, 35);
			} else {
				Debug.Log ("Default right angle");
				transform.eulerAngles = new Vector3 (currDirection.x, currDirection.y, 325);
			}
		}
	}

	/// <summary>
	/// Maps sideways acceleration to a signed tilt: a magnitude below 0.025 gives 0, otherwise (|x|
	/// − 0.025) / 0.225, positive when x is negative. For x = −0.1 that is 0.075 / 0.225 ≈ 0.33.
	/// Nothing caps values past 0.25, so |x| = 0.475 gives 2.
	/// </summary>
	private float GetTiltValue(){
		float min = 0.025f;
		float max = 0.25f;
		float curr = Mathf.Abs (Input.acceleration.x);

		if (curr < min) {
			return 0.0f;
		} else {
			float currTilt = (curr - min) / (max - min);
			if (Input.acceleration.x < 0) {
				return currTilt;
			} else {
				return -1 * currTilt;
			}
		}
	}
}

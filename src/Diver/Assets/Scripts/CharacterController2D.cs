using UnityEngine;
using UnityEngine.Events;  

// Revised from 2d plaformer script.
public class CharacterController2D : MonoBehaviour
{
	[SerializeField] private LayerMask m_WhatIsGround;							// A mask determining what is ground to the character
	[SerializeField] private Transform m_GroundCheck;							// A position marking where to check if the player is grounded.
	[SerializeField] private Transform m_CeilingCheck;							// A position marking where to check for ceilings
	[SerializeField] private Collider2D m_CrouchDisableCollider;				// A collider that will be disabled when crouching

	const float k_GroundedRadius = .2f; // Radius of the overlap circle to determine if grounded
	private bool m_Grounded;            // Whether or not the player is grounded.
	const float k_CeilingRadius = .2f; // Radius of the overlap circle to determine if the player can stand up
	private Rigidbody2D m_Rigidbody2D;


	[Header("Events")]
	[Space]
	public UnityEvent OnLandEvent;

	[System.Serializable]
	public class BoolEvent : UnityEvent<bool> { }

	public BoolEvent OnCrouchEvent;
	private bool m_wasCrouching = false;

    [SerializeField] private float m_DiveForce = 400f;                           // Amount of force added when the player diving.
	[Range(0, 1)] [SerializeField] private float m_CrouchSpeed = .36f;			// Amount of maxSpeed applied to crouching movement. 1 = 100%
    [Range(0, 0.3f)] [SerializeField] private float m_MovementSmoothing = .05f;	// How much to smooth out the movement
	[SerializeField] private bool m_AirControl = true;							// Whether or not a player can steer while jumping;
    private bool m_FacingRight = true;                                          // For determining which way the player is currently facing.

    private Vector3 m_Velocity = Vector3.zero;
	public float rotationAmount = 40;
	
	private void Awake()
	{
		m_Rigidbody2D = GetComponent<Rigidbody2D>();

		if (OnLandEvent == null)
			OnLandEvent = new UnityEvent();

		if (OnCrouchEvent == null)
			OnCrouchEvent = new BoolEvent();
	}

	private void FixedUpdate()
	{
		bool wasGrounded = m_Grounded;
		m_Grounded = false;

		// The player is grounded if a circlecast to the groundcheck position hits anything designated as ground
		Collider2D[] colliders = Physics2D.OverlapCircleAll(m_GroundCheck.position, k_GroundedRadius, m_WhatIsGround);
		for (int i = 0; i < colliders.Length; i++)
		{
            // Ignore self.
			if (colliders[i].gameObject != gameObject)
			{
                m_Grounded = true;
                if (!wasGrounded)
                    OnLandEvent.Invoke();
            }
		}
	}

	// Plaer movement, move = directional input. Crouch = stop moving and go to centre of screen (unused here ATM). Dive = Apply a force downwards.
	public void Move(float move, bool crouch, bool dive)
	{
		if (!crouch)
		{
			// If the character has a ceiling preventing them from standing up, keep them crouching
			if (Physics2D.OverlapCircle(m_CeilingCheck.position, k_CeilingRadius, m_WhatIsGround))
			{
				crouch = true;
			}
		}

		//only control the player if airControl is turned on
		if (m_AirControl)
		{

			// If crouching
			if (crouch)
			{
				if (!m_wasCrouching)
				{
					m_wasCrouching = true;
					OnCrouchEvent.Invoke(true);
				}

				// Reduce the speed by the crouchSpeed multiplier
				move *= m_CrouchSpeed;

				// Disable one of the colliders when crouching
				if (m_CrouchDisableCollider != null)
					m_CrouchDisableCollider.enabled = false;
			} else
			{
				// Enable the collider when not crouching
				if (m_CrouchDisableCollider != null)
					m_CrouchDisableCollider.enabled = true;

				if (m_wasCrouching)
				{
					m_wasCrouching = false;
					OnCrouchEvent.Invoke(false);
				}
			}
            // Tilt left or right when moving.
            if (move > 0)
            {
                TiltRight();
            }
            else if (move < 0)
            {
                TiltLeft();
            }
            else if (move == 0)
            {
                m_Rigidbody2D.MoveRotation(0);
            }
		}
		// If the player is diving...
		if (dive)
		{
        m_Rigidbody2D.drag = 0.25f;// Apply less drag while diving.
		}
		else
		{
			m_Rigidbody2D.drag = 0.5f;
		}
	}

    // Tilt left based on movement.
    void TiltLeft()
    {
        m_Rigidbody2D.MoveRotation(rotationAmount);
    }
    // Tilt right based on movement.
    void TiltRight()
    {
        m_Rigidbody2D.MoveRotation(360 - rotationAmount);
    }


    private void Flip()
    {
        // Switch the way the player is labelled as facing.
        m_FacingRight = !m_FacingRight;

        // Multiply the player's x local scale by -1.
        Vector3 theScale = transform.localScale;
            theScale.x *= -1;
        transform.localScale = theScale;
    }
}

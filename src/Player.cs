/*
 * Controls the player body's jumping, bouncing, sounds and game-over checks. It has three jump
 * modes chosen by jumpType, with Double the default. Update reads input into flags, and
 * FixedUpdate turns those flags into rigidbody forces. Collision code calls SetGrounded and
 * SetFalling to keep grounded and the double-jump counter current. Leaving the in-game state
 * resets the player, and falling past -9 on x or y ends the game.
 */
using UnityEngine;

public class Player : MonoBehaviour {

    private AudioSource audioJump;
    private AudioSource audioLand;
    private AudioSource audioExplode;
    private AudioSource audioBounce;

    private Rigidbody rb = null;

    /// <summary>
    /// Jumps used since the last landing; at 2 no jump is allowed, so play starts unable to jump
    /// until grounded.
    /// </summary>
    private int jumpCount = 2;

    public ParticleSystem particles;

    [HideInInspector]
	public bool jump = false;
    [HideInInspector]
    public bool grounded = false;

    private float jumpForce = 1000.0f;
    private float velocityY = 0.0f;

    /// <summary>
    /// Captured once in Awake and written back each in-game frame so the body stays on one depth
    /// plane.
    /// </summary>
    private float lockZ = 0.0f;

    private bool isJumping = false;
    private bool wasJumping = false;

    private enum JumpType {Single, Controlled, Double};
    private JumpType jumpType = JumpType.Double;
    private float jumpTime = 0.0f;
    /// <summary>
    /// Length in seconds of the window during which a held controlled jump keeps adding force.
    /// </summary>
    private float MaxJumpTime = 0.25f;

    private const float JumpLaunchVelocity = 750.0f;
    private const float JumpControlPower = 0.15f;

    void Awake () {

        rb = GetComponent <Rigidbody> ();

        AudioSource[]  sounds = GetComponents <AudioSource> ();

        // Sounds are picked by component order, so the object needs at least four AudioSources:
        // land, jump, explode, bounce.
        audioJump = sounds [1];
        audioLand = sounds [0];
        audioExplode = sounds [2];
        audioBounce = sounds [3];
        
        lockZ = transform.position.z; 
    }

    void Start () {

        ResetPlayer ();
    }
    
    void Update () {

        if (GameState.Is(GameState.State.InGame)) {
            switch(jumpType) {
                case JumpType.Single:
                    JumpInitSingle ();
                    break;
                case JumpType.Controlled:
                    JumpInitControlled ();
                    break;
                case JumpType.Double:
                    JumpInitDouble ();
                    break;
            }

            // Leaving the left or bottom of the play area ends the game without the pause flag.
            if (rb.transform.position.x <= -9.0f || rb.transform.position.y <= -9.0f) {
                SetGameOver(false);
            }

            rb.transform.position = new Vector3(rb.transform.position.x, rb.transform.position.y, lockZ);
        } else {
            ResetPlayer ();
        }
    }

    void ResetPlayer () {

        rb.transform.position = new Vector3 (0.0f, 7.5f, 0.0f);
        rb.velocity = Vector3.zero;
    }

    void SetGameOver (bool inPause) {

        GameObject gameManager = GameObject.FindGameObjectWithTag ("GameController"); //  grab the gamecontroller

        if (gameManager != null) { // safety (crash) checker - if it's found then do the following

            GameStateManager gameManagerComponent = gameManager.GetComponent <GameStateManager> (); // get the components of the game manager

            gameManagerComponent.GameOver (inPause); // using the game manager call the GameOver function
        }
    }

    void JumpInitSingle () {

        if (!GameState.Is(GameState.State.InGame)) {

            ResetPlayer ();

        } else if (grounded) {

            if (Input.GetButtonDown("Jump") || InputManager.ButtonsDown()) {

                // Only sets a flag; JumpPerformSingle applies the force on the next physics step.
                jump = true;
			
                grounded = false;

                audioJump.Play ();
            }
        }
    }

    void JumpInitControlled () {

        if (!GameState.Is(GameState.State.InGame)) {

            rb.transform.position = new Vector3(0.0f, 11.0f, 0.0f);

        } else {

            isJumping = false;

            // Held buttons count as well as presses, so the jump keeps going while the button
            // stays down.
            if (Input.GetButtonDown("Jump") || Input.GetButton("Jump") || InputManager.ButtonsDown() || InputManager.Buttons()) {

                isJumping = true;
            }

            if (isJumping && grounded) {

                audioJump.Play ();
            }


        }
    }

    void JumpInitDouble () {

        if (!GameState.Is(GameState.State.InGame)) {

            rb.transform.position = new Vector3(0.0f, 11.0f, 0.0f);

        } else {

            // Allows two presses between landings, since SetGrounded resets the counter to 0.
            if (jumpCount < 2) {

                if (Input.GetButtonDown("Jump") || InputManager.ButtonsDown()) {

                    jumpCount ++;
                    jump = true;
                    audioJump.Play ();
                }
            }
        }
    }

    void FixedUpdate () {

        switch(jumpType) {
            case JumpType.Single:
                JumpPerformSingle ();
                break;
            case JumpType.Controlled:
                JumpPerformControlled ();
                break;
            case JumpType.Double:
                JumpPerformDouble ();
                break;
        }
    }
    
    void JumpPerformSingle () {

        if (jump) {

            rb.AddForce (new Vector3 (0.0f, jumpForce, 0.0f));

            jump = false;
        }
    }

    void JumpPerformControlled () {

        if (isJumping) {

            // Timing starts only on a fresh press while grounded; after that it continues while
            // jumpTime is positive.
            if (!wasJumping && grounded || jumpTime > 0.0f) {

                jumpTime += Time.deltaTime;
            }

            if (0.0f < jumpTime && jumpTime <= MaxJumpTime) {
                // Force fades from 750 toward 0 over the window. For example, halfway through, 0.5
                // to the 0.15 power is about 0.901, giving a force of about 74.
                velocityY = JumpLaunchVelocity * (1.0f - Mathf.Pow(jumpTime / MaxJumpTime, JumpControlPower));
                if (velocityY > jumpForce) {
                    velocityY = jumpForce;
                }
                rb.AddForce(new Vector3(0.0f, velocityY, 0.0f));
            } else {
                // Once the window is over the timer resets, and since wasJumping stays true a new
                // jump needs a release and a fresh grounded press.
                jumpTime = 0.0f;
            }

        } else {

            jumpTime = 0.0f;
        }

        wasJumping = isJumping;
    }

    void JumpPerformDouble () {

        if (jump) {

            rb.AddForce (new Vector3 (0.0f, jumpForce, 0.0f));

            jump = false;
        }
    }

    public void Bounce () {

        float force = 6.0f; // bounce force - needs to be in player so can only be called when the player hits a trigger.

        // Any vertical velocity becomes upward before the boost is added, so falling at -4 turns
        // into rising at 10.
        rb.velocity = new Vector3(rb.velocity.x, Mathf.Abs (rb.velocity.y) + force, rb.velocity.z);

        audioBounce.Play ();
    }

    public void SetGrounded () {

        grounded = true;

        // The counter resets only when not rising, so a contact during takeoff does not give jumps
        // back.
        if (rb.velocity.y <= 0.0f) jumpCount = 0;
    }

    public void SetFalling () {

        grounded = false;

        // Walking off an edge without having jumped uses up both jumps, so no mid-air jump is
        // possible then.
        if (jumpCount == 0) jumpCount = 2;
    }

    public void PlayHit () {
        audioLand.Play ();
    }

    public void PlayDie () {

        audioExplode.Play ();

        ParticleManager.Play (particles, rb.transform.position);


        // Passes true, unlike the out-of-bounds game over in Update.
        SetGameOver (true);
    }
}

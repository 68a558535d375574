/*
 * Drives one player block. Each frame, input from the Input System or from mobile controls becomes
 * a smoothed virtual axis and button states, and Update decides jumping and magnet toggling.
 * FixedUpdate then applies the forces and velocities. While magnetized the block is held still
 * with huge mass and no gravity, and it is released by toggling or when MetalInteraction reports
 * no metal contact. The block rides objects tagged Dynamic Object by reparenting to them and dies
 * on Hazard triggers, and all movement pauses while the level ends or the block respawns.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerMovement : MonoBehaviour
{
    [Header("Readouts")]
    public LayerMask groundTypeOn;
    public MovementState state;
    public enum MovementState { not, magnet }
    
    [Header("Ground Layers")]
    public LayerMask[] ground;

    [Header("Movement")]
    public bool transformChildWithoutMagnet;
    public bool canRideOnOtherPlayers;
    public float walkSpeed;
    /// <summary>
    /// Rewritten every frame by UpdateVirtualAxis: 2 while input opposes the current axis, else 1.
    /// </summary>
    public float turnaroundMultiplier = 1;
    public InputAction horizontalMovement;
    /// <summary>
    /// Smoothed horizontal input in the range -1 to 1; HorizontalMovement multiplies it by
    /// walkSpeed.
    /// </summary>
    public float virtualAxisX;
    public float virtualButtonJump;
    public bool virtualButtonMagnet;
    public bool unableToMagnetize;
    /// <summary>
    /// For desktop input this is 1 only on the frame jump was pressed, while virtualButtonJump
    /// stays 1 as long as it is held.
    /// </summary>
    public float virtualButtonJumpLastFrame;
    public bool virtualButtonMagnetLastFrame;
    public InputAction jumpAction;
    public InputAction magnetizeAction;
    private float wallNudge = 1;
    public float walkSmooth;
    public float secondsToFullSpeed;
    public float gravity;
    public float jumpSpeed;
    public float ceilingIncrement;
    public float groundCheckDistance;
    public float ceilingCheckDistance;
    /// <summary>
    /// Starts true so no landing sound plays on the first physics step.
    /// </summary>
    private bool wasGrounded = true;
    public bool enableRespawn = true;

    [Header("Respawning")]
    public GameObject fragmentObject;
    public GameObject fadeObject;

    [Header("Axes")]
    public string horizontalAxis;
    public string jumpAxis;
    public string magnetismAxis;

    [Header("Animation")]
    public GameObject magnetAnimationsObject;
    public GameObject levelEndController;

    [Header("Audio")]
    public GameObject jumpSound;
    public GameObject landSound;
    public GameObject moveSound;
    public float moveSoundFade;

    [Header("For Script Reference")]
    public Rigidbody2D body;
    private BoxCollider2D collide;
    private Animator anim;
    public Animator respawnAnim;

    private UsefulMethods usefulMethods;
    private MetalInteraction metalInteraction;
    private LevelEnd levelEnd;

    /// <summary>
    /// Original body settings, restored by MagnetismPhysics whenever the block is not magnetized.
    /// </summary>
    private float gravityScaleOnStart;
    private float angularDragOnStart;
    private float massOnStart;

    public Vector2 spawnPosition;

    private bool jumpPhysics;
    private bool jumping;
    private void OnEnable()
    {
        horizontalMovement.Enable();
        jumpAction.Enable();
        magnetizeAction.Enable();
    }

    private void OnDisable()
    {
        horizontalMovement.Disable();
        jumpAction.Disable();
        magnetizeAction.Disable();
    }

    [Header("Magnetism")]
    public bool magnetized;
    LayerMask typeOfGroundOn;
    /// <summary>
    /// The parent at Start; the block returns to it on leaving a Dynamic Object.
    /// </summary>
    Transform playerHolder;
    private bool oneDieAllDie;
    /// <summary>
    /// Set by Respawning and cleared by DoneRespawning; while true, Update and FixedUpdate skip all
    /// movement.
    /// </summary>
    private bool respawning;

    float totalWalkAdd;
    float percentToFullSpeed;

    // Start is called before the first frame update
    void Start()
    {
        //Gets the rigid body component of the object
        body = GetComponent<Rigidbody2D>();
        //Gets the animator component of the child
        anim = magnetAnimationsObject.GetComponent<Animator>();
        //Gets the collider component of the object
        collide = GetComponent<BoxCollider2D>();
        //Gets the script component of the object
        metalInteraction = GetComponent<MetalInteraction>();
        // levelEndController must hold a LevelEnd component and a child named Fade, which is
        // looked up at the end of Start.
        levelEnd = levelEndController.GetComponent<LevelEnd>();
        // Replaces any inspector value with this object's own Animator.
        respawnAnim = GetComponent<Animator>();
        usefulMethods = new UsefulMethods();
        //Gets gravity value on start
        gravityScaleOnStart = body.gravityScale;
        angularDragOnStart = body.angularDrag;
        massOnStart = body.mass;
        //Gets starting position for respawning
        spawnPosition = transform.position;
        //Makes it so the player is not magnetized
        magnetized = false;
        //Reference for referring back to parent
        playerHolder = transform.parent;
        //Accesses one die all die
        OneDieAllDie oneDieAllDieCheck;
        // The block is expected to have a parent here; if that parent has no OneDieAllDie
        // component, the flag keeps its default of false.
        if (playerHolder.TryGetComponent<OneDieAllDie>(out oneDieAllDieCheck))
        {
            oneDieAllDie = playerHolder.GetComponent<OneDieAllDie>().oneDieAllDie;
        }
        fadeObject = levelEndController.transform.Find("Fade").gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        // UpdateVirtualAxis stays outside this guard, so input keeps being tracked during the
        // level end and during respawn.
        if (!levelEnd.ending && !respawning)
        {
            if (!magnetized)
            {
                //Checks if the jump button is pressed
                Jump();
            }
            Magnetism();
            WallTweaks();
        }
        // Runs after Jump, so Jump sees the press recorded on the previous frame.
        UpdateVirtualAxis();
    }

    private void FixedUpdate()
    {
        if (!levelEnd.ending && !respawning)
        {
            // Jump impulse and walking are skipped while magnetized, but MagnetismPhysics runs
            // every step to apply or undo the locked state.
            if(!magnetized)
            {
                JumpPhysics();
                HorizontalMovement();
            }
            MagnetismPhysics();
            CeilingTweaks();
            Land();
        }
    }

    private void LateUpdate()
    {
        Animations();
        if(PlayerPrefs.GetInt("settingAudioOn") == 1)
        {
            // Volume moves by 1/moveSoundFade per second: with moveSoundFade 0.5 it goes from 0 to
            // 1 in half a second while the block moves at 1 unit per second or faster on the
            // ground.
            if (Mathf.Abs(body.velocity.x) >= 1 && IsGrounded())
            {
                moveSound.GetComponent<AudioSource>().volume += ((1 / moveSoundFade) * Time.deltaTime);
            }
            else
            {
                moveSound.GetComponent<AudioSource>().volume -= ((1 / moveSoundFade) * Time.deltaTime);
            }
            moveSound.GetComponent<AudioSource>().volume = Mathf.Clamp01(moveSound.GetComponent<AudioSource>().volume);
        }
        
    }

    void Land()
    {
        // The sound plays only on the step where grounding changes from false to true.
        if(IsGrounded() && !wasGrounded && PlayerPrefs.GetInt("settingAudioOn") == 1)
        {
            landSound.GetComponent<AudioSource>().Play();
        }
        if (IsGrounded())
        {
            wasGrounded = true;
        }
        else
        {
            wasGrounded = false;
        }
    }

    void Jump()
    {
        // Needs a fresh press and ground contact; the impulse itself waits for JumpPhysics on the
        // next physics step.
        if (virtualButtonJumpLastFrame == 1 && IsGrounded())
        {
            jumpPhysics = true;
            if (PlayerPrefs.GetInt("settingAudioOn") == 1)
            {
                jumpSound.GetComponent<AudioSource>().Play();
            }
        }
    }

    void JumpPhysics()
    {
        //Jump Physics
        if (jumpPhysics)
        {
            //Applies an upward impulse of the jump variable
            body.AddForce(Vector2.up * jumpSpeed, ForceMode2D.Impulse);
            jumpPhysics = false;
        }
        //Gravity
        if (!IsGrounded() && virtualButtonJump != 1)
        {
            body.AddForce(Vector2.down * jumpSpeed);
        }
    }
    //Horizontal Movement
    void HorizontalMovement()
    {
        float input = Input.GetAxis(horizontalAxis);
        float rawInput = Input.GetAxisRaw(horizontalAxis);
        
        //Moves player
        body.velocity = new Vector2(virtualAxisX * walkSpeed, body.velocity.y);
    }

    void UpdateVirtualAxis()
    {
        // With the settingMobile preference at 1, input comes from MobileControlsController;
        // otherwise it comes from the horizontalMovement action.
        float input = PlayerPrefs.GetInt("settingMobile") == 1 ? MobileControlsController.rawMobileAxis : horizontalMovement.ReadValue<float>();

        //Changes virtual axis over time based on input
        float acceleration = 3.0f;
        float decceleration = 3.0f;
        float deltaTime = Time.deltaTime;

        //If there's input
        if (input != 0)
        {
            //Virtual X adds input over time
            virtualAxisX = Mathf.Clamp(virtualAxisX + (input * acceleration * deltaTime * turnaroundMultiplier), -1, 1);
        }
        //any other scenario
        else
        {
            //Wherever virtual X is, it makes it zero over time
            virtualAxisX = Mathf.Clamp01(Mathf.Abs(virtualAxisX) - (decceleration * deltaTime)) * Mathf.Sign(virtualAxisX);
        }

        //if the current virtual axis is not zero and there is input and the opposite directions of each other
        if ((input > 0 && virtualAxisX < 0) || (input < 0 && virtualAxisX > 0))
        {
            turnaroundMultiplier = 2;
        } else
        {
            turnaroundMultiplier = 1;
        }

        virtualButtonJump = PlayerPrefs.GetInt("settingMobile") == 1 ? MobileControlsController.mobileJump : jumpAction.ReadValue<float>();
        virtualButtonJumpLastFrame = PlayerPrefs.GetInt("settingMobile") == 1 ? MobileControlsController.mobileJumpPressedThisFrame : jumpAction.WasPressedThisFrame() ? 1 : 0f;
        // For desktop input this is a press edge, so holding the key toggles the magnet only once.
        virtualButtonMagnet = PlayerPrefs.GetInt("settingMobile") == 1 ? MobileControlsController.mobileMagnet : magnetizeAction.WasPressedThisFrame();

    }

    void Magnetism()
    {
        //Toggle magnet
        if (!unableToMagnetize && virtualButtonMagnet && metalInteraction.isTouchingMetal)
        {
            magnetized = !magnetized;
        }

        if(!metalInteraction.isTouchingMetal)
        {
            magnetized = false;
        }
    }

    void MagnetismPhysics()
    {
        if (magnetized)
        {
            //The block does not move
            body.gravityScale = 0;
            body.velocity = Vector2.zero;
            body.bodyType = RigidbodyType2D.Dynamic;
            // Huge mass and a velocity zeroed every step keep other bodies from pushing the block
            // while it sticks.
            body.mass = 1000000;
            body.angularDrag = 0;
        }
        else
        {
            body.gravityScale = gravityScaleOnStart;
            body.bodyType = RigidbodyType2D.Dynamic;
            body.mass = massOnStart;
            body.angularDrag = angularDragOnStart;
        }
    }

    private void CeilingTweaks()
    {
        Debug.DrawRay(usefulMethods.GetCorner(collide, 0.05f, 1), Vector2.up * ceilingCheckDistance, Color.blue);
        // While the block is magnetized to a ceiling and airborne but the centre cast finds no
        // metal, it is raised by ceilingIncrement each step until that cast hits.
        if (!Physics2D.Raycast(usefulMethods.GetCorner(collide, 0, 1), Vector2.up, ceilingCheckDistance, metalInteraction.metal) && metalInteraction.MagnetizedToCeiling() && magnetized && !IsGrounded())
        {
            transform.position = new Vector2(transform.position.x, transform.position.y + ceilingIncrement);
        }
    }

    private void WallTweaks()
    {
        // A change in left-wall contact pushes the block right, and a change in right-wall contact
        // pushes it left, each by a wallNudge impulse.
        if (metalInteraction.leftLeftWallLastFrame)
        {
            body.AddForce(Vector2.right * wallNudge, ForceMode2D.Impulse);
            Debug.Log("Tweaked right at " + Time.time.ToString());
        }
        if (metalInteraction.leftRightWallLastFrame)
        {
            body.AddForce(Vector2.left * wallNudge, ForceMode2D.Impulse);
            Debug.Log("Tweaked left at " + Time.time.ToString());
        }
        if(metalInteraction.leftRightWallLastFrame)
        {
            Debug.Log(metalInteraction.leftRightWallLastFrame);
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Hazard"))
        {
            Die();
        }
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Dynamic Object"))
        {
            // Reparenting makes the block follow the object's transform; repeating it on every
            // stay event attaches the block if it magnetizes while still touching.
            if(transformChildWithoutMagnet || magnetized)
            {
                transform.parent = collision.gameObject.transform;
            }
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Dynamic Object"))
        {
            // Returns to the parent held from Start, even if the block was never reparented.
            transform.parent = playerHolder;
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Dynamic Object"))
        {
            if (transformChildWithoutMagnet || magnetized)
            {
                transform.parent = collision.gameObject.transform;
            }
        }
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Dynamic Object"))
        {
            if (transformChildWithoutMagnet || magnetized)
            {
                transform.parent = collision.gameObject.transform;
            }
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Dynamic Object"))
        {
            transform.parent = playerHolder;
        }
    }

    private void Animations()
    {
        if(magnetized)
        {
            state = MovementState.magnet;
        } else
        {
            state = MovementState.not;
        }

        // The animator's state integer is 0 when free and 1 when magnetized, following the enum
        // order.
        anim.SetInteger("state", (int)state);
    }

    public bool IsGrounded()
    {
        // Masks are tried in array order, and the first with any of the three downward hits is
        // stored in typeOfGroundOn; an empty array means never grounded.
        foreach(LayerMask mask in ground)
        {
            RaycastHit2D RLRaycast = Physics2D.Raycast(usefulMethods.GetCorner(collide, -1, -1), Vector2.down, groundCheckDistance, mask);
            RaycastHit2D RRRaycast = Physics2D.Raycast(usefulMethods.GetCorner(collide, 1, -1), Vector2.down, groundCheckDistance, mask);
            RaycastHit2D RMRaycast = Physics2D.Raycast(usefulMethods.GetCorner(collide, 0, -1), Vector2.down, groundCheckDistance, mask);

            if (RLRaycast || RRRaycast || RMRaycast)
            {
                typeOfGroundOn = mask;
                return true;
            }
        }

        return false;
    }

    public void Respawning()
    {
        respawning = true;
        magnetized = false;
        // A fragment object spawns at the block's pose; with oneDieAllDie set, the fade object's
        // FadeControl is also told to fade out.
        Instantiate(fragmentObject, transform.position, transform.rotation);
        if(oneDieAllDie)
        {
            fadeObject.GetComponent<FadeControl>().SetExitToThis();
            fadeObject.GetComponent<FadeControl>().FadeOut();
        }
    }

    public void DoneRespawning()
    {
        // Clears the pause set by Respawning and the animator flag set by Die.
        respawning = false;
        respawnAnim.SetBool("respawning", false);
    }

    public void Die()
    {
        respawnAnim.SetBool("respawning", true);
        // The collider stays off, so no trigger or collision events register until Respawn
        // re-enables it.
        collide.enabled = false;
    }

    public void Respawn()
    {
        // Three outcomes: with respawn allowed and no one-die-all-die, the block returns home with
        // its collider on; with one-die-all-die nothing happens here; with respawn disabled the
        // block is destroyed.
        if(enableRespawn)
        {
            if(!oneDieAllDie)
            {
                transform.position = spawnPosition;
                collide.enabled = true;
                body.velocity = Vector2.zero;
            }
        } else
        {
            Destroy(gameObject);
        }
    }
}

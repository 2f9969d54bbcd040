using UnityEngine;

/// <summary>
/// Input, jump and animation run in Update while ground checks and horizontal velocity run in
/// FixedUpdate, so grounded and normal can lag input by up to one physics step.
/// </summary>
public class ShitSonicController : MonoBehaviour
{
    //RigidBody (hence "Sonic physics")
    private Rigidbody2D _rigidbody;

    //Animator
    [SerializeField] private Animator playerAnim;

    //Gameobjects for enabled/disabled cases
    [SerializeField] private GameObject normalSonic;
    [SerializeField] private GameObject resultsSonic;

    //Renderer Transform so animations are flipped instead of the gameObject box collider
    [SerializeField] private Transform playerRender;

    //Configurable Inputs
    [SerializeField] private string move;
    [SerializeField] private string jump;
    [SerializeField] private string roll;

    //Configurable Variables
    [SerializeField] private float accelTime;
    [SerializeField] private float baseMoveSpeed;
    [SerializeField] private float runMoveSpeed;
    [SerializeField] private float jumpForce;
    [SerializeField] private float slopeForce;

    [SerializeField] private LayerMask Collision;

    //Private var to hold current speed
    private float speed;
    private float accel;

    //Px  to see if robot in contact og ground
    private bool grounded;

    //Normal vector from Grounded Px
    private Vector2 normal;

    //Var to save initial scale of renderer for animation purposes due to basegame scaling (larger canvee = bigger thing)
    private Vector3 scale;

    //Var to determine current animation for updateAnimations function
    AnimationState animState;

    //Variables to track the state for scene changes
    public bool ResultState;
    public bool LockMovement;

    //Var to track state of boost charging/boosting
    public bool BoostCharge;
    public bool Boosting;

    //ParticleSystem Object
    [SerializeField] private ParticleSystem BoostParticles;

    //Boost Audio popping from AudioSource component
    [SerializeField] private AudioSource boostAudio;

    //Direction the renderer faces, 1 for right and -1 for left
    private float facing = 1f;

    //Setup vars/reps
    void Start()
    {
        //Set rigidbody to local rigidbody object
        _rigidbody = GetComponent<Rigidbody2D>();

        //Save initial render scale so it can be flipped for facing direction
        scale = playerRender.localScale;
    }

    //Loop Input checks/logic per tick
    void Update()
    {
        //Check for moveLock state, for scene transitions/boosting
        if (!LockMovement)
        {
            //Check if we are in contact with the ground, as you cannot jump if not in contact
            if (grounded)
            {
                if (Input.GetKeyDown(jump))
                {
                    //Teleport robot 0.05 units upwards and then add jump force to offset the incredibly small hop this jump would cause if not in air already
                    _rigidbody.position += Vector2.up * 0.05f;
                    // Fires once per key press and only while the last FixedUpdate raycast found
                    // ground, so holding the key never gives a second jump in the air.
                    _rigidbody.AddForce(new Vector2(0, jumpForce), ForceMode2D.Impulse);
                }

                //idling state
                if (speed <= 0.01f) animState = AnimationState.idle;

                //movement states
                if (speed >= baseMoveSpeed || speed <= -baseMoveSpeed) animState = AnimationState.run;
                else if (speed > 0.01f || speed < -0.01f) animState = AnimationState.jog;
            }
            else
            {
                // In the air the spin pose always wins, whatever the horizontal speed.
                animState = AnimationState.spin;
            }
        }
        else
        {
            if (BoostCharge) animState = AnimationState.spin; //State for when charging
            else animState = AnimationState.idle; //State for when scenes are lerping to prevent sliding from momentum
            // Clearing Boosting here means the particle and audio block below stops them in this
            // same frame once movement is locked.
            Boosting = false;

            // Both axes are zeroed every frame, so gravity cannot build up and the body stays put
            // while locked.
            _rigidbody.velocity = Vector2.zero;
        }

        //Switch case for activating levelEnd variant
        if(ResultState)
        {
            normalSonic.SetActive(false);
            resultsSonic.SetActive(true);
            // Reset at once so the model swap runs a single time per request.
            ResultState = false;
        }

        //Apply updated render scale
        playerRender.localScale = new Vector3(scale.x * facing, scale.y, scale.z);

        //Add Boost particles
        if (Boosting && !BoostParticles.isPlaying)
        {
            // The isPlaying checks stop Play and Stop from restarting the effect every frame.
            boostAudio.Play();
            BoostParticles.Play();
        }
        if (!Boosting && BoostParticles.isPlaying)
        {
            boostAudio.Stop();
            BoostParticles.Stop();
        }

        //Call updateAnimations AFTER state in case we are to override animation for stopping/boost purposes
        updateAnimations();
        
    }

    private void FixedUpdate()
    {
        //Create raycast hit from robot downwards to check if in contact with ground so we can get normal of current position
        RaycastHit2D hit = Physics2D.Raycast(transform.position, -transform.up, 0.6f, Collision);

        //if raycast returned true, we are grounded put normal from raycast to normal var and set grounded to true
        if (hit)
        {
            grounded = true;
            normal = hit.normal;
        }
        //No hits, not grounded, and normal is default up axis (as actual normal would be NaN)
        else
        {
            grounded = false;
            // With nothing hit, up is used as the fallback normal.
            normal = Vector2.up;
        }


        if (!LockMovement)
        {
            //Save left/right button state for movement
            bool left = Input.GetKey("left");
            bool right = Input.GetKey("right");

            if (!Boosting)
            {
                //While left/right is held increase speed based on acceleration time config,
                //this approach takes more ticks vs plus-equal but also tracks 'charging up' so the game doesnt feel unresponsive
                if (left)
                {
                    if (speed > -baseMoveSpeed)
                        speed -= accelTime * Time.fixedDeltaTime;
                    facing = -1;
                }
                if (right)
                {
                    if (speed < baseMoveSpeed)
                        speed += accelTime * Time.fixedDeltaTime;
                    // With both keys held the two changes cancel out and the renderer faces right.
                    facing = 1;
                }

                //If no key held, lerp towards 0 for opposite effect of speed up when pressed
                if (!left && !right)
                {
                    // Here accelTime acts as a lerp fraction: 10 x 0.02 removes 20% of the
                    // remaining speed per step.
                    speed = Mathf.Lerp(speed, 0, accelTime * Time.fixedDeltaTime);

                    // The lerp never reaches zero by itself, so small leftovers are snapped to
                    // zero to end the drift.
                    if (speed > -0.1f && speed < 0.1f) speed = 0f;
                }
            }
            else
            {
                //Boosting 'please god help him/robotnik' state
                speed = baseMoveSpeed;
                facing = 1f;
            }

            //Apply speed to rigidbody velocity while retaining gravity/Y element
            // Keeping the current y velocity leaves gravity and the jump impulse in effect.
            _rigidbody.velocity = new Vector2(speed, _rigidbody.velocity.y);
        }
    }






    //The animation jamboree
    void updateAnimations()
    {
        switch (animState)
        {
            //Idle state
            case (AnimationState.idle):
                playerAnim.Play("Idle");
                break;

            //Jogging state
            case (AnimationState.jog):
                playerAnim.Play("Stride");
                break;

            //Running state
            case (AnimationState.run):
                playerAnim.Play("Dash");
                break;

            //Balling/Spinning state
            case (AnimationState.spin):
                playerAnim.Play("Spin");
                break;
        }
    }
}

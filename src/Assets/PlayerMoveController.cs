/*
 * Moves the player with a Rigidbody. Update samples input, yaw and ground contact each frame, and
 * FixedUpdate turns them into velocity. canJump is set true in Update when a downward ray hits
 * ground within 1.1 units, and it is cleared at the end of every physics step. A jump or the Run
 * animation therefore only happens if ground was seen since the last step. ChangeBody swaps which
 * body model is visible and which Animator later calls drive.
 */
using UnityEngine;
using CrossPlatformInput = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager;
using UnityStandardAssets.Characters.FirstPerson;

public class PlayerMoveController : MonoBehaviour {
    float bx, dx, dy;
    float dJump;
    public bool run;
    public float moveSpeed;
    public float jumpVel;
    public bool canJump;
    Rigidbody rb;
    public GameObject ManBody;
    public GameObject GirlBody;
    public Animator anim;
    bool girl;
    public Camera ThreePers;
    NetworkPlayer networkPlayer;
    FirstPersonController firstPersonController;
    /// <summary>
    /// Extra downward velocity added each physics step while not grounded.
    /// </summary>
    public float forcedo;
    bool three = true;

    // Use this for initialization
    void Start () {
        networkPlayer = GetComponent<NetworkPlayer>();
        rb = GetComponent<Rigidbody>();
        firstPersonController = GetComponent<FirstPersonController>();
        anim = networkPlayer.anim;
	}
	
  
    private void Update()
    {
        // Mouse X turns the body at 200 degrees per second per unit of axis.
        bx = CrossPlatformInput.GetAxis("Mouse X");
        dx = CrossPlatformInput.GetAxis("Horizontal");
        dy = CrossPlatformInput.GetAxis("Vertical");
        dJump = 0;
        if (CrossPlatformInput.GetButton("Jump"))
        {
            dJump = 1;
        }
        if (CrossPlatformInput.GetButtonDown("Attack"))
        {
             // While building, Attack instead places the build, but only when canBuild allows it.
             if (networkPlayer.building == false)
            {
                anim.SetBool("Attack", true);
            }else if (networkPlayer.canBuild)
            {
                networkPlayer.building = false;
                networkPlayer.buildStoper.SetActive(false);
            }
        }
            rb.transform.Rotate(0, bx * 200 * Time.smoothDeltaTime, 0);
        RaycastHit hit;
        if (Physics.Raycast(transform.position, -transform.up, out hit))
        {
            if (hit.distance < 1.1f)
            {
                canJump = true;
                anim.SetBool("Jump", false);
            }
        }
    }
    void FixedUpdate()
    {
        // canJump is false here unless Update saw ground since the previous step.
        if (!canJump)
        {
            rb.velocity += Vector3.down * forcedo;
        }
        if (dJump > 0)
        {
            if (canJump)
            {
                Jump();
            }
        }
        Vector3 forward = rb.transform.forward;
        Vector3 right = rb.transform.right;
        // Horizontal speed comes from input and facing, while vertical speed is kept. For example,
        // forward (0,0,1), dy 1, dx 0 and moveSpeed 5 give (0, vy, 5).
        rb.velocity = new Vector3(moveSpeed * (forward.x * dy + right.x * dx), rb.velocity.y, moveSpeed * (forward.z * dy + right.z * dx));
        if (canJump)
        {
            // Run is only toggled on the ground and when not rising, using a 0.05 input deadzone.
            if(rb.velocity.y <= .05f)
            {
                if (Mathf.Abs(dx) > .05f || Mathf.Abs(dy) > .05f)
                {
                    anim.SetBool("Run", true);
                }
                else
                {
                    anim.SetBool("Run", false);
                }
            }
        }
        canJump = false;
    }
    
    private void Jump()
    {
        rb.velocity = new Vector3(rb.velocity.x, jumpVel, rb.velocity.z);
        anim.SetBool("Jump", true);
    }
    /// <summary>
    /// Toggles between the two bodies and points anim at the active one's Animator.
    /// </summary>
    public void ChangeBody()
    {
        if (!girl)
        {
            anim = GirlBody.GetComponent<Animator>();
            ManBody.SetActive(false);
            GirlBody.SetActive(true);
            girl = true;
        }
        else
        {
            anim = ManBody.GetComponent<Animator>();
            ManBody.SetActive(true);
            GirlBody.SetActive(false);
            girl = false;
        }
    }
}

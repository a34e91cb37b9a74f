/*
 * Carries out the bird's per-state behaviour: BirdStateControl calls Idle, Fly, Dash, Collide or
 * Die each frame according to its currentState. These methods read keys, push the Rigidbody2D held
 * by BirdPhysics, and write the next state back into BirdStateControl. The collision callbacks set
 * the shared isColliding flag and save the vertical part of BirdPhysics.velocity so it can be
 * restored when contact ends. Start must run before any of these methods so that both component
 * references are set.
 */
using UnityEngine;
using static BirdStateControl;

public class BirdBehavior : MonoBehaviour
{
    private BirdPhysics birdPhysics;
    public float verticalSpeed = 10f;
    public float jumpForce = 500f;
    public float downForce = -500f;
    Vector3 velocity;
    private bool isColliding;
    float originYVelocity;

    public int MaxHp;
    public int currentHp;

    private BirdStateControl birdStateControl;
    void Start()
    {
        birdPhysics = GetComponent<BirdPhysics>();
        currentHp = MaxHp;
        birdStateControl = GetComponent<BirdStateControl>();
    }

    /// <summary>
    /// Holds the bird still by zeroing the transform-driven velocity every frame until Space moves
    /// it to Flying.
    /// </summary>
    public void Idle()
    {
        birdPhysics.velocity = Vector3.zero;
        if (Input.GetKeyDown(KeyCode.Space))
        {
            birdStateControl.currentState = BirdState.Flying;
        }
    }

    public void Fly()
    {
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            Jump();
        }
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            Down();
        }
        // Dashing takes priority, and the switch to Colliding is checked only on frames without a
        // LeftShift press.
        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            birdStateControl.currentState = BirdState.Dashing;
        }
        else if(isColliding){
            birdStateControl.currentState = BirdState.Colliding;
        }
    }

    public void Jump()
    {
        birdPhysics.rb.velocity = new Vector2(birdPhysics.rb.velocity.x, 0f); // Set the vertical velocity to 0
        // With the default fields the force is 500 * 10 = 5000 upward; because vertical velocity
        // was just cleared, each press gives the same lift whatever the earlier motion.
        birdPhysics.rb.AddForce(Vector2.up * jumpForce * verticalSpeed);
    }

    public void Down()
    {
        birdPhysics.rb.velocity = new Vector2(birdPhysics.rb.velocity.x, 0f); // Set the vertical velocity to 0
        // downForce is negative, so Vector2.up times -500 * 10 gives a 5000 downward force.
        birdPhysics.rb.AddForce(Vector2.up * downForce*verticalSpeed);
    }

    /// <summary>
    /// Stays in Dashing until an arrow key is pressed, which returns to Flying and applies the
    /// matching push.
    /// </summary>
    public void Dash()
    {
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            birdStateControl.currentState = BirdState.Flying;
            Jump();
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            birdStateControl.currentState = BirdState.Flying;
            Down();
        }
    }

    public void Collide()
    {
        birdPhysics.velocity.x=0;
        Debug.Log("COLLIDE!");
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            birdStateControl.currentState = BirdState.Flying;
            Jump();
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            birdStateControl.currentState = BirdState.Flying;
            Down();
        }
        if(Input.GetKeyDown(KeyCode.LeftShift))
        {
            birdStateControl.currentState = BirdState.Dashing;
        }
        // This check runs last, so once contact has ended it overrides a Dashing state chosen
        // earlier in the same frame.
        if(!isColliding)
        {
            birdStateControl.currentState = BirdState.Flying;
        }
    }
    public void Die()
    {
        birdPhysics.velocity = Vector3.zero;
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        isColliding = true;
        originYVelocity = birdPhysics.velocity.y;
        birdStateControl.currentState = BirdState.Colliding;
    }

    public void OnCollisionExit2D(Collision2D collision)
    {
        isColliding = false;
        if(birdStateControl.currentState==BirdState.Colliding)
        {
            birdStateControl.currentState = BirdState.Flying;
            birdPhysics.velocity = new Vector2(birdPhysics.velocity.x, originYVelocity);
        }
    }
}

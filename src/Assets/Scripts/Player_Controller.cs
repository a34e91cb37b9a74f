/*
 * Mouse-driven player: left and right clicks push the Rigidbody2D up or down a limited number of
 * times, and LeftShift starts a timed horizontal dash. Hitting an object tagged "blocks" costs HP,
 * and reaching zero stops all input handling.
 */
using UnityEngine;

public class Player_Controller : MonoBehaviour
{
    public int MaxHp;
    public int currentHp;
    public float jumpPower;
    private bool isDashing;
    public float dashStrength = 10f;
    public float dashDuration = 0.2f;
    private float dashTimer;
    private bool isDead;
    private Rigidbody2D rb;
    private Animator anim;
    /// <summary>
    /// Net count of up pushes minus down pushes, kept within -2..2 by the checks in Jump and Down.
    /// </summary>
    private int addForceTimes = 0;

    private void Start()
    {
        rb= GetComponent<Rigidbody2D>();
        currentHp=MaxHp;
        anim=GetComponent<Animator>();
    }

    private void Update()
    {
        if(isDead==true)
        {
            return;
        }

        Jump();
        Down();
        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            StartDash();
        }

        if (isDashing)
        {
            dashTimer -= Time.deltaTime;
            if (dashTimer <= 0f)
            {
                isDashing = false;
                rb.velocity = new Vector2(0f, rb.velocity.y); // Stop horizontal movement after dash
            }
        }
    }

    private void StartDash()
    {
        isDashing = true;
        dashTimer = dashDuration;
        rb.velocity = new Vector2(dashStrength, rb.velocity.y); // Dash in the x-axis direction
    }

    private void Jump()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Two up-clicks in a row reach 2, and further up-clicks are ignored until a right
            // click brings the count back to 1.
            if (addForceTimes < 2)
            {
                rb.AddForce(Vector2.up * jumpPower);
                // AddForce in the default mode builds up until the next physics step, so clearing
                // velocity afterward still leaves this push applied from rest.
                rb.velocity = Vector2.zero; // Set the velocity to 0

                addForceTimes++;
            }
        }
    }
    private void Down()
    {
        if (Input.GetMouseButtonDown(1))
        {
            if (addForceTimes > -2)
            {
                rb.AddForce(Vector2.down * jumpPower);
                rb.velocity = Vector2.zero; // Set the velocity to 0

                addForceTimes--;
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if(col.gameObject.CompareTag("blocks"))
        {
            takeDamage(1);
        }
    }
    private void takeDamage(int hurt)
    {
        currentHp = currentHp-hurt;
        // Once dead, Update returns early every frame, so neither pushes nor the dash timer run
        // again.
        if (currentHp <= 0)
        {
            isDead = true;
        }
    }
}

/*
 * Drives the player character. Arrow keys set a constant vertical drift that is applied to the
 * transform each frame and clamped between the screen edges. LeftShift starts a short horizontal
 * dash on the Rigidbody2D with an animation and a sound, and a timed flag can swap the arrow
 * directions. Collisions and triggers report damage, loss, healing and points to GameManager, and
 * OnEnable resets the position and re-reads the screen edges on each activation.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player : MonoBehaviour
{
    public Sprite[] sprites;
    public float strength = 5f;
    private float bottomEdge;
    private float topEdge;
    /// <summary>
    /// Length in seconds of the swapped-controls period; it is set back to 2 whenever a period
    /// ends.
    /// </summary>
    private float reverseTimer = 2f;

    private SpriteRenderer spriteRenderer;
    private Vector3 direction;
    private int spriteIndex;
    private AudioSource audioSource;
    public List<AudioClip> audioClips;
    private bool IsReverse;
    
    public int MaxHp;
    public int currentHp;
    public Animator animator;

    private bool isDashing;
    public float dashStrength = 10f;
    public float dashDuration = 0.2f;
    private float dashTimer;
    private Rigidbody2D rb;

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
    }

    private void Start()
    {
        // The edges are the world-space bottom and top of the screen, each pulled in by 0.5 units.
        bottomEdge = Camera.main.ScreenToWorldPoint(Vector3.zero).y+0.5f;
        topEdge = Camera.main.ScreenToWorldPoint(new Vector3(0,Screen.height,0)).y-0.5f;
        MaxHp=3;
        currentHp=MaxHp;
        audioSource = GetComponent<AudioSource>();

        foreach(var clip in audioClips){
            clip.LoadAudioData();
        }
        InvokeRepeating(nameof(AnimateSprite), 0.15f, 0.15f);
    }

    private void OnEnable()
    {
        // Each activation puts the player back at x -1, y 0 with no drift.
        Vector3 position =transform.position;
        position.x=-1f;
        position.y=0f;
        transform.position=position;
        direction=Vector3.zero;

        bottomEdge = Camera.main.ScreenToWorldPoint(Vector3.zero).y+0.5f;
        topEdge = Camera.main.ScreenToWorldPoint(new Vector3(0,Screen.height,0)).y - 0.5f;
        MaxHp=3;
        currentHp=MaxHp;
        audioSource = GetComponent<AudioSource>();
        // rb is fetched only here; OnEnable runs before Start, so rb is set before any dash.
        rb = GetComponent<Rigidbody2D>();

    }

    private void OnDisable()
    {
        
    }

    private void Update()
    {
        // A chosen direction stays in effect until another arrow press and moves the player
        // strength units per second.
        if (IsReverse == false)
        {
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                direction = Vector3.up * strength;
            }
            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                direction = Vector3.down * strength;
            }
            // The left-boundary game-over check runs only while the controls are not reversed.
            if (transform.position.x <= -9) {
                GameManager.Instance.GameOver();
            }
        }
        else if (reverseTimer  <= 0f) {
            IsReverse = false;
            reverseTimer = 2f;
        }
        else
        {
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                direction = Vector3.down * strength;
            }
            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                direction = Vector3.up * strength;
            }
            reverseTimer -= Time.deltaTime;
        }

        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            Debug.Log("dash");
            animator.SetTrigger("Dash");
            // Clip 0 plays on dash and clip 1 on a hurt collision, so audioClips needs at least
            // two entries.
            audioSource.clip=audioClips[0];
            audioSource.Play();
            StartDash();
        }
        // After dashDuration seconds the horizontal Rigidbody2D velocity is zeroed and the
        // vertical velocity is kept.
        if (isDashing)
        {
            dashTimer -= Time.deltaTime;
            if (dashTimer <= 0f)
            {
                isDashing = false;
                rb.velocity = new Vector2(0f, rb.velocity.y); 
            }
        }
        transform.position += direction * Time.deltaTime;
        ClampPosition();
        
    }

    private void StartDash()
    {
        isDashing = true;
        dashTimer = dashDuration;
        rb.velocity = new Vector2(dashStrength, rb.velocity.y);   
    }

    private void ClampPosition()
    {
        if (transform.position.y < bottomEdge)
        {
            transform.position = new Vector3(transform.position.x, bottomEdge, transform.position.z);
        }
        if (transform.position.y > topEdge)
        {
            transform.position = new Vector3(transform.position.x, topEdge, transform.position.z);
        }
    }

   
    private void AnimateSprite()
    {
        spriteIndex++;
        // The bounds check also covers an empty sprites array: the index wraps to 0, fails the
        // check, and the sprite is left unchanged.
        if (spriteIndex >= sprites.Length)
        {
            spriteIndex = 0;
        }
        if (spriteIndex < sprites.Length && spriteIndex >= 0)
        {
            spriteRenderer.sprite = sprites[spriteIndex];
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        Debug.Log(collision.gameObject.name);
        if (collision.gameObject.CompareTag("HurtObstacle"))
        {
            Debug.Log("you hurt!");
            GameManager.Instance.HandleDamage();
            audioSource.clip=audioClips[1];
            audioSource.Play();
        }
        if(collision.gameObject.CompareTag("DeadObstacle"))
        {
            Debug.Log("you lose!");
            GameManager.Instance.GameOver();
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log(other.name);
        if (other.gameObject.CompareTag("ReverseObstacle"))
        {
            IsReverse = true;
        }
        if (other.gameObject.CompareTag("Recover"))
        {
            Debug.Log("recover!");
            GameManager.Instance.Recover();
        }
        // ReverseObstacle and Recover triggers score a point as well as applying their own effect.
        if (other.gameObject.CompareTag("getScore") || other.gameObject.CompareTag("ReverseObstacle") || other.gameObject.CompareTag("Recover"))
        {
            GameManager.Instance.UpdateScore(1);
        }
    }
}

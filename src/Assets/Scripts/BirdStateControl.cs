/*
 * Holds the bird's current state and calls the matching BirdBehavior method once per frame. It
 * also forwards 2D collision enter and exit events to BirdBehavior, which writes currentState in
 * turn.
 */
using UnityEngine;

public class BirdStateControl : MonoBehaviour
{
    public enum BirdState
    {
        Idle,
        Flying,
        Dashing,
        Colliding,
        Dead
    }
    /// <summary>
    /// Starts at Idle, the enum's first value, unless the inspector sets another state.
    /// </summary>
    public BirdState currentState;
    private BirdBehavior birdBehavior;

    void Start()
    {
        birdBehavior=GetComponent<BirdBehavior>();
    }

    void Update()
    {
        switch (currentState)
        {
            case BirdState.Idle:
                birdBehavior.Idle();
                break;
            case BirdState.Flying:
                birdBehavior.Fly();
                break;
            case BirdState.Dashing:
                birdBehavior.Dash();
                break;
            case BirdState.Colliding:
                birdBehavior.Collide();
                break;
            case BirdState.Dead:
                birdBehavior.Die();
                break;
        }
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        birdBehavior.OnCollisionEnter2D(collision);
    }
    void OnCollisionExit2D(Collision2D collision)
    {
        birdBehavior.OnCollisionExit2D(collision);
    }
}

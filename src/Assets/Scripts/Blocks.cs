/*
 * Moves a spawned obstacle left at speed each frame, spreads its top and bottom parts by a random
 * gap, and scores a point when a Player-tagged collider enters its trigger. It destroys itself
 * once it is past the left of the screen.
 */
using UnityEngine;

public class Blocks : MonoBehaviour
{
    public float speed = 5f;
    public float gap = 3f;
    public Transform top;
    public Transform bottom;
    private float leftEdge;
    public SpeedChange speedChange;

    private void Start()
    {
        // The int overload of Random.Range excludes the maximum, so gap is 2, 3 or 4, and each
        // half moves by gap / 2.
        gap = Random.Range(2,5);
        leftEdge = Camera.main.ScreenToWorldPoint(Vector3.zero).x - 50f;
        top.position += Vector3.up * gap / 2f;
        bottom.position += Vector3.down * gap / 2f;
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log(collision.name);
        if (collision.CompareTag("Player"))
        {
            GameManager.Instance.UpdateScore(1);
        }
    }

    public void Update()
    {
        transform.position += speed * Time.deltaTime * Vector3.left;
        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            // Every live block asks for its own speed-up on the same LeftShift press.
            GameManager.Instance.SpeedUp(this);
        }
        if (transform.position.x < leftEdge)
        {
            Destroy(gameObject);
        }
    }
}

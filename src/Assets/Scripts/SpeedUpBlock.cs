/*
 * When a Virus-tagged collider enters this trigger, scores a point and asks GameManager to double
 * the linked block's speed for its dash duration.
 */
using UnityEngine;

public class SpeedUpBlock : MonoBehaviour
{
    public Blocks block;
    public SpeedChange speedChange;

    private void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log(other.gameObject.name);
        if (other.CompareTag("Virus"))
        {
            Debug.Log("speed up");
            GameManager.Instance.UpdateScore(1);
            GameManager.Instance.SpeedUp(block);
        }
    }
}

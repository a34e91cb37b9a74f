/*
 * When a Virus-tagged collider enters this trigger, scores a point and asks GameManager to halve
 * the linked block's speed for its dash duration.
 */
using UnityEngine;

public class RecoverBlock : MonoBehaviour
{
    public Blocks block;
    public SpeedChange speedChange;
    public Player player;

    private void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log(other.gameObject.name);
        if (other.CompareTag("Virus"))
        {
            Debug.Log("speed down");
            GameManager.Instance.UpdateScore(1);
            GameManager.Instance.SpeedDown(block);
        }
    }
}

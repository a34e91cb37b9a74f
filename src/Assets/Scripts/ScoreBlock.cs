/*
 * Scores one point through GameManager whenever a Player-tagged collider enters this trigger.
 */
using UnityEngine;

public class ScoreBlock : MonoBehaviour
{
    
    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            GameManager.Instance.UpdateScore(1);
        }
    }
}

/*
 * Keeps one PlayerManager per scene: Awake claims the static slot or destroys a duplicate's
 * GameObject, and Instance searches the scene when the slot is empty.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    private static PlayerManager instance;
    public static PlayerManager Instance
    {
        get
        {
            if (instance ==null)
            {
                instance =FindObjectOfType<PlayerManager>();
            }
            return instance;
        }
    }

    private void Awake()
    {
        if(instance==null)
        {
            instance=this;
        }
        else if(instance!=this)
        {
            Destroy(gameObject);
        }
    }
}

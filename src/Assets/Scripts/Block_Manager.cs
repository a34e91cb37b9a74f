/*
 * Spawns obstacle prefabs on a timer while the component is enabled. Each spawn picks one
 * prefab-list entry by weighted chance, places it at the manager's position raised by a random
 * height, and sets its gap.
 */
using System.Collections.Generic;
using UnityEngine;

public class Block_Manager : MonoBehaviour
{
    public List<Blocks> prefab;
    public float spawnRate = 1f;
    public float minHeight = -1f;
    public float maxHeight = 2f;
    public float verticalGap = 3f;

    private void OnEnable()
    {
        // The first spawn comes after one spawnRate delay, then spawns repeat every spawnRate
        // seconds until OnDisable cancels them.
        InvokeRepeating(nameof(Spawn), spawnRate, spawnRate);
    }

    private void OnDisable()
    {
        CancelInvoke(nameof(Spawn));
    }

    private void Spawn()
    {
        int PrefabNum = 0;
        // Odds for randnum 0..99 are 10% for index 0, 10% each for 6 and 7, 15% each for 1 through
        // 4, and 10% for 5. Values below 10 always end at index 0 because PrefabNum starts there.
        // The list therefore needs at least eight entries.
        int randnum = Random.Range(0, 100);
        if (randnum < 10)
        {
            if (Random.Range(0, 50) < 25)
            {
                PrefabNum = 0;
            }
        }
        else if (randnum >= 10 && randnum < 30)
        {
            if (Random.Range(0, 2) == 0)
            {
                PrefabNum = 6;
            }
            else
            {
                PrefabNum = 7;
            }
        }
        else if (randnum >= 30 && randnum < 45)
        {
            PrefabNum = 1;
        }
        else if (randnum >= 45 && randnum < 60)
        {
            PrefabNum = 2;
        }
        else if (randnum >= 60 && randnum < 75)
        {
            PrefabNum = 3;
        }
        else if (randnum >= 75 && randnum < 90)
        {
            PrefabNum = 4;
        }
        else if (randnum >= 90 && randnum < 100)
        {
            PrefabNum = 5;
        }

        // Spawn a new block based on a random index
        Blocks block = Instantiate(prefab[PrefabNum], transform.position, Quaternion.identity);
        // Offset the height and set the gap
        block.transform.position += Vector3.up * Random.Range(minHeight, maxHeight);
        block.gap = verticalGap;
    }
}

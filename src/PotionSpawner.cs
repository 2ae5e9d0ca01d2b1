/*
 * Runs an endless coroutine that every 15 seconds spawns a potion and a spawn effect, but only if
 * the previously spawned potion no longer exists. Spawn points cycle through three inspector
 * positions in order. When the object is selected, the editor view draws them as green, blue and
 * red spheres.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PotionSpawner : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(SpawnPotions());
    }

    IEnumerator SpawnPotions()
    {
        while (true)
        {
            yield return new WaitForSeconds(spawnTime);
            // A destroyed potion compares as false through Unity's object equality, which lets the
            // next one spawn.
            if (!curPotion)
            {
                // curPos advances 1→2→3 and then wraps back to 1, so consecutive spawns use
                // positions 1, 2, 3, 1 and so on.
                switch (curPos)
                {
                    case 1:
                        curPos++;
                        spawnPos = potionPosition1;
                        break;
                    case 2:
                        curPos++;
                        spawnPos = potionPosition2;
                        break;
                    case 3:
                        curPos = 1;
                        spawnPos = potionPosition3;
                        break;
                }

                curPotion = Instantiate(potion, spawnPos, Quaternion.identity);
                Instantiate(spawnFX, spawnPos, Quaternion.identity);
            }
        }
    }


    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(potionPosition1, 0.5f);

        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(potionPosition2, 0.5f);

        Gizmos.color = Color.red;
        Gizmos.DrawSphere(potionPosition3, 0.5f);
    }

    [Tooltip("Reference to the potion prefab")]
    public GameObject potion;
    public GameObject spawnFX;
    public Vector2 potionPosition1;
    public Vector2 potionPosition2;
    public Vector2 potionPosition3;
    GameObject curPotion;
    Vector3 spawnPos;
    int curPos = 1;
    float spawnTime = 15;
}

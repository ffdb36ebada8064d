using System.Collections;
using UnityEngine;

/// <summary>
/// Once the game starts, sends in a random power-up every few seconds while the bird is alive.
/// </summary>
public class PowerUpSpawner : MonoBehaviour
{
    public GameObject[] PowerUps;
    public float spawnRate = 10f;

    public void StartSpawn()
    {
        StartCoroutine("Spawn");
    }

    IEnumerator Spawn()
    {
        while (true)
        {
            yield return new WaitForSeconds(spawnRate);

            if (!GameController.instance.gameOver)
            {
                Instantiate(PowerUps[Random.Range(0, PowerUps.Length)], new Vector2(12, Random.Range(-4f, 4f)), Quaternion.identity);
            }
        }
    }
}

/*
 * Spawns a wave of enemies at x 12 every 2 seconds once StartSpawning is called, and raises the
 * difficulty every 30 seconds. Each wave puts Bobs in distinct lanes, may add a Fish, counts down
 * to a Bryan and may add a Billy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BobSpawn : MonoBehaviour 
{
    public GameObject BobPrefab;

    public GameObject BryanPrefab;

    public GameObject BillyPrefab;

    public GameObject Fish;

    public List<float> ActivePositions;

    private float[] positions = { -4, -2, 0, 2, 4 };

    public int PossibleMaxSpawns = 0;

    private int Bryan = 10;

	private int Billy = 1;
	
	// Use this for initialization
	void Start () 
	{
        ActivePositions.AddRange(positions);
    }
	
	// Update is called once per frame
	void Update ()
    {
	}

    public void StartSpawning()
    {
        StartCoroutine("SpawnAgain");
        StartCoroutine("MakeGameMoreDifficult");
    }


    /// <summary>
    /// With no game over, PossibleMaxSpawns/Billy go 1/2, then 2/3. At PossibleMaxSpawns 3 the loop
    /// stops with Billy still 3.
    /// </summary>
    IEnumerator MakeGameMoreDifficult()
    {
        yield return new WaitForSeconds(30);
        if(!GameController.instance.gameOver)
        {
            PossibleMaxSpawns++;
        }

        if(PossibleMaxSpawns < 3)
        {
            Billy++;
            StartCoroutine("MakeGameMoreDifficult");
        }
    }

    

    IEnumerator SpawnAgain()
    {
        yield return new WaitForSeconds(2f);        

        // times is 0..PossibleMaxSpawns and the loop runs times + 1, so at the cap a wave has 1 to
        // 4 Bobs. Each used lane is removed, so they never overlap.
        int times = Random.Range(0, PossibleMaxSpawns + 1);

        ActivePositions.Clear();

        ActivePositions.AddRange(positions);

        for (int i = 0; i <= times; i++)
        {
            int RandomPosition = Random.Range(0, ActivePositions.Count);

            float pos = ActivePositions[RandomPosition];

            ActivePositions.RemoveAt(RandomPosition);

            Instantiate(BobPrefab, new Vector2(12, pos), Quaternion.identity);

        }


        FishSpawn();

        Bryan--;

        // The first Bryan comes on the tenth wave, and later ones every 8 to 12 waves.
        if(Bryan <= 0)
        {
            Bryan = Random.Range(8, 13);

            SpawnBryan();
        }

        // Range(-4, Billy) yields -4..Billy-1. At Billy 1 none spawn; at 2, one wave in six; at 3,
        // two in seven.
        int BillySpawnProb = Random.Range(-4, Billy);

        if (BillySpawnProb > 0)
        {
            SpawnBilly();
        }

        StartCoroutine("SpawnAgain");
    }

    private void SpawnBryan()
    {
        Instantiate(BryanPrefab, new Vector2(12, 0), Quaternion.identity);
    }

    private void SpawnBilly()
    {
        float RandomPosition = Random.Range(-4, 4);

        
        Instantiate(BillyPrefab, new Vector2(12, RandomPosition), Quaternion.identity);
    }

    private void FishSpawn()
    {
        int FishSpawnProb = Random.Range(0, 3);

        if (FishSpawnProb > 0)
            return;

        float RandomPosition = Random.Range(-4, 4);

        float OffSetX = Random.Range(-1, 1);

        Instantiate(this.Fish, new Vector2(12 + OffSetX, RandomPosition), Quaternion.identity);

    }
}

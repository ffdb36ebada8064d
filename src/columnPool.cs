using UnityEngine;

/// <summary>
/// Fixed pool of columns spaced 10 apart. NewColumn moves each one ahead of the last, and fish are
/// placed in the gaps.
/// </summary>
public class columnPool : MonoBehaviour 
{
    /// <summary>
    /// StartSpawn advances StartX, so a second call continues past the last column.
    /// </summary>
    public float StartX;

    //How many column objects will be in the pool
    public int columnPoolSize = 5;

    //How quicly the columns spawn
    public float spawnRate = 4f;

    //Minimum y value of the column
    public float columnMin = -1f;

    //Maximum y value of the column
    public float columnMax = 3.5f;

    //The x position of where the columns should be spawned
    private float spawnXPosition = 10f;

    public GameObject columnPrefab;

    public GameObject FishPrefab;

    //Columns in the pool
    private GameObject[] columns;

    //Column to be moved from the pool at the certain time
    private GameObject ColumnToMove;
    //Last column in the pool moving
    private GameObject LastColumn;
    //Save the third column to spawn fish between it and the fourth
    private GameObject Column4;

    public Sprite[] columnSprites;

    //Initialization
    public void StartSpawn()
    {
        //Holds the whole pool
        columns = new GameObject[columnPoolSize];

        //Loops through the whole pool of the column prefabs
        for (int i = 0; i < columnPoolSize; i++)
        {
                    //Creates prefab(whole column) with random y value given a preset range directly below the first column
            float RandomHeight = Random.Range(columnMin, columnMax);

            columns[i] = Instantiate(columnPrefab,
                       new Vector2(StartX,
                       RandomHeight),
                       Quaternion.identity);

            ChangeSprite(columns[i]);
                    //Increment x value for the next column
                    StartX += spawnXPosition;

            // The last column gets its fish later, when the next column is moved in behind it.
            if (i == columnPoolSize - 1)    //if it's the last column then don't spawn fish coz this is saved as lastColumn
                LastColumn = columns[i];

            else
                SpawnFish(RandomHeight, columns[i]);
        }
    }

    //Spawns a new column when called
    public void NewColumn(GameObject CurrentColumn)
    {
        //Take a random pos to spawn a new column
        float RandomHeight = Random.Range(columnMin, columnMax);

        //If few restrictions wass taken into consideration in the first call, so it won't run
        if (ColumnToMove != null)
        {
            
            // The fish for the gap after LastColumn takes the height of the column about to be
            // placed there.
            SpawnFish(RandomHeight, LastColumn);

            //Set x to be season away from the last column in the pool post and set the y to be random within the range
            ColumnToMove.transform.position = new Vector2(LastColumn.transform.position.x + spawnXPosition, RandomHeight);

            ChangeSprite(ColumnToMove);

            //Last column is now the current column
            if (LastColumn != null)
                Column4 = LastColumn;

            // ColumnToMove was passed on the previous call, so the column given now is moved one
            // call later. The first call only records it.
            LastColumn = ColumnToMove;
        }

        //Current column is closer to the player so it's the next to be moved away (he's the previous in this case)
        ColumnToMove = CurrentColumn;
    }

    //Change the sprite of the column with another of the self owned sprites
    private void ChangeSprite(GameObject column)
    {
        // The integer range 0 to 1 only ever picks the first two sprites.
        int rand = Random.Range(0, 2);

        column.GetComponent<ScrollingObject>().ChangeSprite(columnSprites[rand]);
    }

    public void SpawnFish(float columnPos, GameObject ColumnToSpawn)
    {
        // A fish is placed in 7 of 9 cases, for values 1 to 7.
        int doSpawn = Random.Range(1, 10);

        if (doSpawn > 7)
            return;

        // Random.Range(1, 1) returns 1, so the fish is 1 above the column, clamped. For example,
        // column 3 gives 4, which clamps to 3.5.
        float position = Random.Range(1, 1) + columnPos;

        //Can't come later than this place
        if (position > columnMax)
            position = columnMax;

        else if (position < columnMin)
            position = columnMin;

        float PositionX;
        if (Column4 != null)
        {
            PositionX = ColumnToSpawn.transform.position.x + (ColumnToSpawn.transform.position.x - Column4.transform.position.x) / 2;
        }
        else
        {
            // Until Column4 is set, the fish sits half a spacing to the right, so a column at 20
            // puts the fish at 25.
            PositionX = ColumnToSpawn.transform.position.x + spawnXPosition / 2;
        }
        GameObject Fish = Instantiate(FishPrefab, new Vector2(PositionX, position), this.transform.rotation);

        // The speed is copied once, at spawn, from the current game speed.
        Fish.GetComponent<ScrollingObject>().scrollSpeed = GameController.instance.scrollSpeed;
    }
}

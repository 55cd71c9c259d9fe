/*
 * Builds a rows×cols grid of room types and spawns one RoomGenerator per cell. Entry goes in a
 * random column of row 0 and Exit in a random column of the last row. Three loops then pick a
 * random column where two vertically adjacent cells in rows 0–3 are both still TwoExits and turn
 * them into a ThreeExitsUp/ThreeExitsDown pair. After that, remaining TwoExits cells on the left
 * and right edges become one-exit rooms. Finally each cell's type is handed to its RoomGenerator
 * before that component's Start builds the room, and the whole grid is recentred.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class LevelGenerator : MonoBehaviour
{
    [SerializeField] private GameObject roomGenerator;
    [SerializeField] private int rows = 10;
    [SerializeField] private int cols = 10;
    [SerializeField] private float roomSizeWidht = 1;
    [SerializeField] private float roomSizeHeight = 1;

    private RoomTypes.RoomType[,] level;

    void Awake()
    {
        // New enum arrays hold 0, which is TwoExits, so every cell starts as a TwoExits room.
        level = new RoomTypes.RoomType[rows,cols];
    }

    private void Start()
    {
        GenerateLevel();    
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            // Reloading by build index runs Awake and Start again, which produces a new random
            // layout.
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);

        }
    }

    private void GenerateLevel()
    {
        int rand;

        // First Times

        rand = Random.Range(0, cols);
        level[0, rand] = RoomTypes.RoomType.Entry;

        rand = Random.Range(0, cols);
        level[rows - 1, rand] = RoomTypes.RoomType.Exit;

        bool pairExit = false;

        // Keeps drawing columns until one qualifies. This needs at least 4 rows and at least one
        // column where both cells are still TwoExits; otherwise the loop never ends. Entry in row
        // 0 can rule out its own column.
        while(!pairExit)
        {   
            rand = Random.Range(0, cols);

            if (level[0, rand] == RoomTypes.RoomType.TwoExits && level[0 + 1, rand] == RoomTypes.RoomType.TwoExits)
            {
                level[0, rand] = RoomTypes.RoomType.ThreeExitsUp;
                level[0 + 1, rand] = RoomTypes.RoomType.ThreeExitsDown;

                pairExit = true;
            }
        }

        pairExit = false;

        while (!pairExit)
        {
            rand = Random.Range(0, cols);

            // The condition requires TwoExits in both cells, so a cell already changed by the
            // previous pair, such as ThreeExitsDown in row 1, is never reused.
            if (level[0 + 1, rand] == RoomTypes.RoomType.TwoExits && level[0 + 2, rand] == RoomTypes.RoomType.TwoExits)
            {
                level[0 + 1, rand] = RoomTypes.RoomType.ThreeExitsUp;
                level[0 + 2, rand] = RoomTypes.RoomType.ThreeExitsDown;

                pairExit = true;
            }
        }

        pairExit = false;

        while (!pairExit)
        {
            rand = Random.Range(0, cols);

            if (level[0 + 2, rand] == RoomTypes.RoomType.TwoExits && level[0 + 3, rand] == RoomTypes.RoomType.TwoExits)
            {
                level[0 + 2, rand] = RoomTypes.RoomType.ThreeExitsUp;
                level[0 + 3, rand] = RoomTypes.RoomType.ThreeExitsDown;

                pairExit = true;
            }
        }

        // Lefts - Rights
        for (int i = 0; i < rows; i++)
        {
            // Only cells still marked TwoExits are changed on the edges, so Entry, Exit and the
            // three-exit pairs keep their types.
            if (level[i, 0] == RoomTypes.RoomType.TwoExits)
            {
                level[i, 0] = RoomTypes.RoomType.OneExitLeft;
            }

            if (level[i, cols - 1] == RoomTypes.RoomType.TwoExits)
            {
                level[i, cols - 1] = RoomTypes.RoomType.OneExitRight;
            }
        }


        for (int x = 0; x < rows; x++)
        {
            for (int y = 0; y < cols; y++)
            {
                GameObject newGridPos = Instantiate(roomGenerator, transform);
                // Setting roomType right after Instantiate works because the RoomGenerator's
                // Start, which reads it, runs later than this method.
                newGridPos.GetComponent<RoomGenerator>().roomType = level[x, y];

                float width = y * roomSizeWidht;
                // Rows go downward: row x sits at y = -x * roomSizeHeight.
                float height = x * -roomSizeHeight;

                newGridPos.transform.position = new Vector2(width, height);
            }
        }

        float gridWidth = cols * roomSizeWidht;
        float gridHeigh = rows * roomSizeHeight;

        // Shifts the parent so the grid is centred. With cols = 10 and width 1, gridWidth is 10
        // and x = -5 + 0.5 = -4.5, so cells placed at 0..9 (with the parent starting at the
        // origin) end up at -4.5..4.5.
        transform.position = new Vector2(-gridWidth / 2f + roomSizeWidht / 2f, gridHeigh / 2f - roomSizeHeight / 2f);
    }

}

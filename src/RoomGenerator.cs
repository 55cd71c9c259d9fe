/*
 * Builds one room as a grid of block prefabs. In Start it gets an int array for its roomType from
 * the JSONReader on the same object; LevelGenerator sets roomType right after instantiation. It
 * spawns blocks[code] for each entry, row by row, and then recentres the room the same way
 * LevelGenerator recentres the level.
 */
using UnityEngine;

public class RoomGenerator : MonoBehaviour
{
    [SerializeField] private int rows = 10;
    [SerializeField] private int cols = 10;
    [SerializeField] private float tileSize = 1;
    [SerializeField] private GameObject[] blocks;

    private JSONReader JSONreader;

    public RoomTypes.RoomType roomType { get; set; }

    private void Awake()
    {
        JSONreader = GetComponent<JSONReader>();
    }

    private void Start()
    {
        CreateRoom();
    }

    private void CreateRoom()
    {

        int[] blocksInRoom = GetBlockCodes();

        int loop = 0;

        for (int x = 0; x < rows; x++)
        {
            for (int y = 0; y < cols; y++)
            { 
                // The counter walks the flat array row by row, so the template needs at least
                // rows*cols entries, each a valid index into blocks. With a 10×10 room, cell (2,3)
                // reads entry 23.
                int blockIndex = blocksInRoom[loop];

                GameObject newGridPos = Instantiate(blocks[blockIndex], transform);

                float width = y * tileSize;
                float height = x * -tileSize;

                newGridPos.transform.position = new Vector2(width, height);

                loop++;
            }
        }

        float gridWidth = cols * tileSize;
        float gridHeigh = rows * tileSize;

        // Centres the room on its parent cell: with 10 columns of size 1, the room shifts by -4.5
        // in x.
        transform.position = new Vector2(-gridWidth / 2f + tileSize / 2f, gridHeigh / 2f - tileSize / 2f);

    }

    private int[] GetBlockCodes()
    {
        return JSONreader.ReadJson(roomType);


    }

}

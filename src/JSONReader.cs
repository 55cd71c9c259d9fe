/*
 * Returns a random block layout for a room type. Each RoomType maps to one serialized JSON text
 * asset, which JsonUtility parses into a Room. The Room's Rooms array holds the candidate
 * templates, and one template's int array is returned. The JSON is parsed again on every call.
 */
using UnityEngine;

public class JSONReader : MonoBehaviour
{   
    [SerializeField] private TextAsset JSONRoomsEntry;
    [SerializeField] private TextAsset JSONRoomsOneExitLeft;
    [SerializeField] private TextAsset JSONRoomsOneExitRight;
    [SerializeField] private TextAsset JSONRoomsTwoExits;
    [SerializeField] private TextAsset JSONRoomsThreeExitsDown;
    [SerializeField] private TextAsset JSONRoomsThreeExitsUp;
    [SerializeField] private TextAsset JSONRoomsExit;

    public int[] ReadJson(RoomTypes.RoomType roomType)
    {
        Room room = null;

        switch(roomType)
        {
            case RoomTypes.RoomType.Entry:
                room = JsonUtility.FromJson<Room>(JSONRoomsEntry.text);
                break;
            case RoomTypes.RoomType.OneExitLeft:
                room = JsonUtility.FromJson<Room>(JSONRoomsOneExitLeft.text);
                break;
            case RoomTypes.RoomType.OneExitRight:
                room = JsonUtility.FromJson<Room>(JSONRoomsOneExitRight.text);
                break;
            case RoomTypes.RoomType.TwoExits:
                room = JsonUtility.FromJson<Room>(JSONRoomsTwoExits.text);
                break;
            case RoomTypes.RoomType.ThreeExitsDown:
                room = JsonUtility.FromJson<Room>(JSONRoomsThreeExitsDown.text);
                break;
            case RoomTypes.RoomType.ThreeExitsUp:
                room = JsonUtility.FromJson<Room>(JSONRoomsThreeExitsUp.text);
                break;
            case RoomTypes.RoomType.Exit:
                room = JsonUtility.FromJson<Room>(JSONRoomsExit.text);
                break;
        }

        // The int overload of Random.Range excludes its upper bound, so with 4 templates the index
        // is 0 to 3. An empty Rooms array, or a type not handled by the switch (which leaves room
        // null), throws here.
        int randIndex = Random.Range(0, room.Rooms.Length);

        // RoomGenerator uses the returned array as block indices, read row by row.
        return room.Rooms[randIndex].template;

    }


}

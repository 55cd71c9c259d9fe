/// <summary>
/// Wraps the RoomType enum. TwoExits is listed first, so it is value 0, the type every
/// LevelGenerator grid cell starts as.
/// </summary>
public class RoomTypes
{
    public enum RoomType 
    {  
        TwoExits, 
        Entry, 
        OneExitLeft, 
        OneExitRight, 
        ThreeExitsDown, 
        ThreeExitsUp,
        Exit
    }
}

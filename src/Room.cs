/*
 * JsonUtility target for one room-type file: the top-level Rooms array of candidate templates,
 * from which JSONReader picks one at random.
 */
using System;
using UnityEngine;

[Serializable]
public class Room
{
    public RoomTemplate[] Rooms;
}

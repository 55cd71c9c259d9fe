/*
 * One room layout for JsonUtility: a flat array of block indices that RoomGenerator reads row by
 * row.
 */
using System;

[Serializable]
public class RoomTemplate
{
    public int[] template;
}

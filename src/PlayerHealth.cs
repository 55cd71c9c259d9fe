/*
 * Holds a health value that starts at 100; damage subtracts from it and healing adds to it, with
 * no bounds applied.
 */
using UnityEngine;

public class PlayerHealth : MonoBehaviour
{
    private int _playerHealth = 100;

    public void DamagePlayer(int value)
    {
        _playerHealth -= value;
    }

    public void HealPlayer(int value)
    {
        _playerHealth += value;
    }
}

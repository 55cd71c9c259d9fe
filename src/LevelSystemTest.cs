/*
 * In Start, finds the Player-tagged object and assigns its child LevelWindow and its Player
 * component to the two fields, replacing any values set in the Inspector.
 */
using CodeMonkey.Utils;
using UnityEngine;
using UnityEngine.UI;

public class LevelSystemTest : MonoBehaviour
{
    [SerializeField] private LevelWindow _levelWindow;
    [SerializeField] private Player _player;

    private void Awake()
    {
    }

    private void Start()
    {
        LevelSystem levelSystem = new LevelSystem();
        _levelWindow = GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<LevelWindow>();
        _player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
    }

}

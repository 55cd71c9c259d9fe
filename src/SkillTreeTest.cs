/*
 * On Start, passes the Player's skill object to the UI_SkillTree through SetPlayerSkills.
 */
using UnityEngine;

public class SkillTreeTest : MonoBehaviour
{
    [SerializeField] private Player _player;
    [SerializeField] private UI_SkillTree _uiSkillTree;

    private void Start() {
        _uiSkillTree.SetPlayerSkills(_player.GetPlayerSkills());
    }
}

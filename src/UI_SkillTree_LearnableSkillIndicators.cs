using UnityEngine;

/// <summary>
/// Sits on a connection line of the skill tree; UI_Skill shows the line while Type is unlocked or
/// can be unlocked.
/// </summary>
public class UI_SkillTree_LearnableSkillIndicators : MonoBehaviour
{
    public PlayerSkills.SkillType Type;
}

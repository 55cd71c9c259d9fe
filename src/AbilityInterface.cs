using UnityEngine;


// This is a old class i haven't removed so it doesn't uselessly populate the script inspector
public class AbilityInterface : MonoBehaviour
{
    private UI_SkillBar _uiSkillBar;

    public AbilitySystem AbilitySystem;


    private void Start()
    {
        _uiSkillBar = FindObjectOfType<UI_SkillBar>();
        // A new empty system is created each time Start runs, so learned abilities are not carried
        // over from an earlier instance.
        AbilitySystem = new AbilitySystem(gameObject);
        // The skill bar gets the system before Start, so it can read the learned list right away.
        _uiSkillBar.SetAbilitySystem(AbilitySystem);
        AbilitySystem.Start();
    }

    private void Update()
    {
        // Assumes Start has run first; Update before Start would find AbilitySystem null.
        AbilitySystem.Update();
    }
}

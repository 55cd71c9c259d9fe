using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plain class, not a component; its owner must call Start and Update by hand.
/// </summary>
public class AbilitySystem
{
    //Keep track of Abilities the player has aquired as a list and access it instead of public variables
    private List<Ability> _learnedAbilityList;
    private UI_SkillBar _uiSkillBar;
    private GameObject _player;

    public AbilitySystem(GameObject playerObject)
    {
        _learnedAbilityList = new List<Ability>();
        // Start must run before LearnSkill or a key press, since both use the skill bar found
        // there.
        _player = playerObject;
    }

    public void Start()
    {
        _uiSkillBar = Object.FindObjectOfType<UI_SkillBar>();
    }

    public void Update()
    {
        //SkillTrigger Events
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            // Key N uses list slot N-1, so the key does nothing until that many abilities are
            // learned.
            if (_learnedAbilityList.Count < 1)
            {
                // Return, not skip: the later keys are not checked this frame either.
                return;
            }

            if (!_learnedAbilityList[0].IsReady)
            {
                return;
            }

            //Do some magic
            CharacterController2D controller = _player.GetComponent<CharacterController2D>();
            // The ability fires before the skill bar hears of it; the skill bar presumably drives
            // the IsReady cooldown.
            controller.AbilityUsed(_learnedAbilityList[0]);
            _uiSkillBar.Skill1Used();
        }

        //SkillTrigger Events
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            if (_learnedAbilityList.Count < 2)
            {
                return;
            }

            if (!_learnedAbilityList[1].IsReady)
            {
                return;
            }

            //Do some magic
            CharacterController2D controller = _player.GetComponent<CharacterController2D>();
            controller.AbilityUsed(_learnedAbilityList[1]);
            _uiSkillBar.Skill2Used();
        }

        //SkillTrigger Events
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            if (_learnedAbilityList.Count < 3)
            {
                return;
            }

            if (!_learnedAbilityList[2].IsReady)
            {
                return;
            }

            //Do some magic
            CharacterController2D controller = _player.GetComponent<CharacterController2D>();
            controller.AbilityUsed(_learnedAbilityList[2]);
            _uiSkillBar.Skill3Used();

        }

        //SkillTrigger Events
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            if (_learnedAbilityList.Count < 4)
            {
                return;
            }

            if (!_learnedAbilityList[3].IsReady)
            {
                return;
            }

            //Do some magic
            CharacterController2D controller = _player.GetComponent<CharacterController2D>();
            controller.AbilityUsed(_learnedAbilityList[3]);
            _uiSkillBar.Skill4Used();
        }
    }

    /// <summary>
    /// Learns the skill. Can be used outside class otherwise.
    /// </summary>
    /// <param name="skill">Skill.</param>
    public void LearnSkill(Ability skill)
    {
        // Learning the same asset twice is ignored, so slot order stays the order of first
        // learning.
        if (_learnedAbilityList.Contains(skill))
        {
            return;
        }

        _learnedAbilityList.Add(skill);
        _uiSkillBar.UpdateVisuals();
        _uiSkillBar.MakeSureNewSkillLearnedIsReady();
    }

    /// <summary>
    /// Gets the learned abilities list.
    /// </summary>
    /// <returns>The learned abilities list.</returns>
    public List<Ability> GetLearnedAbilitiesList()
    {
        // The live list is returned, not a copy; changes by the caller affect key bindings.
        return _learnedAbilityList;
    }


}

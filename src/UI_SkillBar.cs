/*
 * Builds and animates the bar of learned abilities. Start hides the SkillTemplate child and
 * creates empty lists; SetAbilitySystem must run before UpdateVisuals, which reloads the ability
 * list and clones one slot per ability. Update advances each ability's cooldown timer and slider
 * every frame, and SkillNUsed resets slot N-1. Entry i in _skillBar is the slot for entry i in
 * _learnedAbilityList, and both are read by that index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UI_SkillBar : MonoBehaviour
{
    private List<GameObject> _skillBar;
    private Transform _skillBarSlotTemplate;
    private AbilitySystem _abilitySystem;
    private List<Ability> _learnedAbilityList;

    private void Start() {
        _skillBarSlotTemplate = this.transform.Find("SkillTemplate");
        _skillBarSlotTemplate.gameObject.SetActive(false);

        _skillBar = new List<GameObject>();
        _learnedAbilityList = new();
    }

    public void SetAbilitySystem(AbilitySystem abilitySystem) {
        _abilitySystem = abilitySystem;
    }

    private void Update()
    {
        if (_learnedAbilityList.Count == 0) { return; }
        // handles all cooldowns
        for (int i = 0; i < _learnedAbilityList.Count; i++) {
            // The timer counts up from 0 to Cooldown and the slider rises by the same deltaTime;
            // with Cooldown 3 the slider, whose max is 3, fills over about 3 seconds.
            if (_learnedAbilityList[i].CooldownTimer < _learnedAbilityList[i].Cooldown) {
                _learnedAbilityList[i].CooldownTimer += Time.deltaTime;
                Slider temp = _skillBar[i].GetComponentInChildren<Slider>();
                temp.value += Time.deltaTime;
                if (_learnedAbilityList[i].CooldownTimer >= _learnedAbilityList[i].Cooldown) {
                    _learnedAbilityList[i].IsReady = true;
                    temp.value = _learnedAbilityList[i].Cooldown;
                    _learnedAbilityList[i].CooldownTimer = 0;

                    // changes sprite to ready sprite
                    _skillBar[i].GetComponentInChildren<Image>().sprite = _learnedAbilityList[i].SpriteReady;
                }
            }
            else {
                // Reached when the timer is at or past Cooldown, as MakeSureNewSkillLearnedIsReady
                // leaves it.
                _learnedAbilityList[i].IsReady = true;
            }
        }
    }

    /// <summary>
    /// Needs a non-empty list loaded by UpdateVisuals and takes the last entry as the newest;
    /// setting its timer to Cooldown sends it down Update's else branch so it counts as ready at
    /// once.
    /// </summary>
    public void MakeSureNewSkillLearnedIsReady() {
        _learnedAbilityList[_learnedAbilityList.Count - 1].IsReady = true;
        _learnedAbilityList[_learnedAbilityList.Count - 1].CooldownTimer = _learnedAbilityList[_learnedAbilityList.Count - 1].Cooldown;
    }

    /// <summary>
    /// Keybind 1 maps to index 0, and Skill2Used to Skill4Used act on indices 1 to 3; each needs at
    /// least that many learned abilities and slots.
    /// </summary>
    public void Skill1Used() {
        _skillBar[0].GetComponentInChildren<Slider>().value = 0f;
        _learnedAbilityList[0].CooldownTimer = 0f;
        _learnedAbilityList[0].IsReady = false;

        // re-initialise the skill sprite to cooldown
        _skillBar[0].GetComponentInChildren<Image>().sprite = _learnedAbilityList[0].SpriteCooldown;
    }
    public void Skill2Used() {
        _skillBar[1].GetComponentInChildren<Slider>().value = 0f;
        _learnedAbilityList[1].CooldownTimer = 0f;
        _learnedAbilityList[1].IsReady = false;

        // re-initialise the skill sprite to cooldown
        _skillBar[1].GetComponentInChildren<Image>().sprite = _learnedAbilityList[1].SpriteCooldown;
    }
    public void Skill3Used() {
        _skillBar[2].GetComponentInChildren<Slider>().value = 0f;
        _learnedAbilityList[2].CooldownTimer = 0f;
        _learnedAbilityList[2].IsReady = false;

        // re-initialise the skill sprite to cooldown
        _skillBar[2].GetComponentInChildren<Image>().sprite = _learnedAbilityList[2].SpriteCooldown;
    }
    public void Skill4Used() {
        _skillBar[3].GetComponentInChildren<Slider>().value = 0f;
        _learnedAbilityList[3].CooldownTimer = 0f;
        _learnedAbilityList[3].IsReady = false;

        // re-initialise the skill sprite to cooldown
        _skillBar[3].GetComponentInChildren<Image>().sprite = _learnedAbilityList[3].SpriteCooldown;
    }

    public void UpdateVisuals()
    {
        // get list
        // should only call update visuals when new ability is placed, re-retrieving every other time is unneccesary
        _learnedAbilityList = _abilitySystem.GetLearnedAbilitiesList();
        
        
        // delete previous skill bar
        foreach (Transform childTransform in gameObject.transform) 
        { if (childTransform.name != "SkillTemplate") { Destroy(childTransform.gameObject); }
             // Emptying the list lets the slots added below be indexed from 0 in step with the
             // fresh ability list.
             _skillBar.Clear();}


        // create new skill bar as a child of skill bar gameobject
        for (int i = 0; i < _learnedAbilityList.Count; i++) {

            Ability ability = _learnedAbilityList[i];

            // The clone copies the template's inactive state, hence the SetActive call that
            // follows.
            Transform abilitySlot = Instantiate(_skillBarSlotTemplate, this.transform);
            abilitySlot.gameObject.SetActive(true);

            // put into list
            _skillBar.Add(abilitySlot.gameObject);

            // Slots sit 120 units apart starting at x = -90: index 0 at -90, 1 at 30, 2 at 150.
            abilitySlot.GetComponent<RectTransform>().anchoredPosition = new Vector2(120f * i - 90f, 0f);
            abilitySlot.Find("SkillImage").GetComponent<Image>().sprite = ability.SpriteReady;
            abilitySlot.Find("SkillKeybind").GetComponent<TextMeshProUGUI>().SetText((i + 1).ToString());
            
            // Max and value both equal Cooldown, so a newly built slot shows a full slider.
            abilitySlot.Find("CooldownSlider").GetComponent<Slider>().maxValue = ability.Cooldown;
            abilitySlot.Find("CooldownSlider").GetComponent<Slider>().value = ability.Cooldown;
        }
    }
}

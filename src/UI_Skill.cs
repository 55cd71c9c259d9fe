/*
 * Sets the look of one skill button in the skill tree. Each of the three state setters uses the
 * sprite assigned for that state when there is one, and otherwise tints the Image: grey when not
 * unlockable, the colour saved in Awake when unlockable or learned. Unlocking shows all connection
 * objects, then CheckConnections hides those whose skill the player has neither unlocked nor can
 * unlock. A button that is not interactable at Awake counts as unimplemented, and the setters then
 * leave its appearance alone.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_Skill : MonoBehaviour
{
    [SerializeField] private List<GameObject> _connections;

    // Skill State Sprites
    [SerializeField] private Sprite _unlearnable;
    [SerializeField] private Sprite _learnable;
    [SerializeField] private Sprite _learned;

    // Private Variables
    private Image _image;
    private Color _ogColor;
    private UI_SkillTree _UISkillTree;
    private bool _unimplemented;

    private void Awake()
    {
        _UISkillTree = FindObjectOfType<UI_SkillTree>();
        _image = GetComponent<Image>();

        if(_unlearnable != null) {
            // Set unlearneable sprite
            _image.color = Color.white;
            _image.sprite = _unlearnable;
            _image.gameObject.GetComponentInChildren<Text>().color = Color.black;

        }
        else {
            // Set color to appear disabled
            _ogColor = _image.color;
            _image.color = Color.grey;

            // Origin skill keeps its original color
            if (transform.name == "MoonsBlessing") { _image.color = _ogColor; }
        }

        // Read after the initial look is set, so unimplemented skills still start greyed or with
        // the unlearnable sprite.
        _unimplemented = !GetComponent<Button>().IsInteractable();
    }

    public void SetUIStateToUnlockable() {
        CheckConnections();
        if (_unimplemented) { return; }

        if (_learnable != null) { 
            _image.sprite = _learnable; 
        } 
        else { 
            _image.color = _ogColor;
        }
    }
    public void SetUIStateToUnlocked() {
        foreach (GameObject g in _connections) {
            g.SetActive(true);
        }

        CheckConnections();

        if (_unimplemented) { return; }

        if (_learned != null)
        {
            _image.sprite = _learned;
        }
        else {
            // Keeps the saved RGB but forces alpha to 1, e.g. a saved alpha of 0.5 shows as fully
            // opaque.
            _image.color = new Color(_ogColor.r, _ogColor.g, _ogColor.b, 1f);
        }
    }
    public void SetUIStateToNotUnlockable() {
        if (_unimplemented) { return; }

        if (_unlearnable != null) {
            // Set unlearneable sprite
            _image.color = Color.white;
            _image.sprite = _unlearnable;
            _image.gameObject.GetComponentInChildren<Text>().color = Color.black;
        }
        else { 
            _image.color = Color.grey;
        }
    }

    public void CheckConnections() {
        foreach (GameObject g in _connections) {
            PlayerSkills.SkillType skill = g.GetComponent<UI_SkillTree_LearnableSkillIndicators>().Type;
            PlayerSkills playerSkills = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>().GetPlayerSkills();

            // A connection stays visible if its skill is unlocked or can be unlocked; only when
            // both checks fail is it hidden.
            if (!playerSkills.IsSkillUnlocked(skill) &&
                !playerSkills.CanSkillBeUnlocked(skill)) {
                g.SetActive(false);
            }
            
            // Specific to linking element
            if (g.gameObject.name == "bugged" && playerSkills.IsSkillUnlocked(PlayerSkills.SkillType.Enlighten)) {
                g.SetActive(false);
            }
        }
    }
}

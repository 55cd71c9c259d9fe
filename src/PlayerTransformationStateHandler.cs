/*
 * Swaps the player's Animator controller when the skill tree reports a new state. Awake subscribes
 * to UI_SkillTree's OnPlayerStateSwitched; the handler stores the incoming state and loads a
 * matching controller from Resources, and GetState returns the stored value.
 */
using UnityEngine;
using static UI_SkillTree;

public class PlayerTransformationStateHandler : MonoBehaviour {

    public enum PlayerState {
        Base,
        HalfWereWolf,
        HalfMoonChild,
        HalfBalanced,
        WereWolf,
        MoonChild,
        Hybrid,
        Shadow,
    }

    [SerializeField] UI_SkillTree _skillTree;

    /// <summary>
    /// Defaults to Base, the first enum value, so a first event carrying Base changes nothing.
    /// </summary>
    private PlayerState _state;

    private void Awake() {
        _skillTree.OnPlayerStateSwitched += UI_SkillTree_OnPlayerStateSwitched;
    }

    private void UI_SkillTree_OnPlayerStateSwitched(object sender, OnPlayerStateSwitchedArgs e) {
        // An event repeating the current state skips the load and the controller swap.
        if (_state != e.stateType) {
            _state = e.stateType;

            switch (_state) {
                case PlayerState.WereWolf:
                    GetComponent<Animator>().runtimeAnimatorController = Resources.Load("Animation/WereWolf/WereWolf") as RuntimeAnimatorController;
                    break;
                case PlayerState.MoonChild:
                    GetComponent<Animator>().runtimeAnimatorController = Resources.Load("Animation/MoonChild/MoonChild") as RuntimeAnimatorController;
                    break;
                case PlayerState.Hybrid:
                    GetComponent<Animator>().runtimeAnimatorController = Resources.Load("Animation/Hybrid/Hybrid") as RuntimeAnimatorController;
                    break;
                default:
                    Debug.Log("Undefined state in switch statement. UI_SkillTree_PlayerStateSwitched Event in PlayerTransformationStateHandler.cs");
                    break;
            }
        }
    }

    public PlayerState GetState() {
        return _state;
    }
}

/*
 * Asset holding one ability's type, ready and cooldown sprites, cooldown values and readiness
 * flag; IsReady starts true on each new asset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/Ability", order = 1)]
public class Ability : ScriptableObject
{
    public enum AbilityType
    {
        MoonDash,
        CelestialWhip,
        Decoy,
        OmniscientRay,
        Enlighten
    }
    public AbilityType type;
    public Sprite SpriteReady;
    public Sprite SpriteCooldown;

    public float Cooldown;

    public float CooldownTimer;

    public bool IsReady = true;
}

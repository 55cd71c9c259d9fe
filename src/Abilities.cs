using UnityEngine;

public class Abilities : MonoBehaviour
{

    // Ref for object instance is needed because i can't create a serializedobject field with the await created object from
    // the ability manager
    public static Abilities Instance { get; private set; }

    public Ability MoonDash;
    public Ability CelestialWhip;
    public Ability Decoy;
    public Ability OmniscientRay;
    public Ability Enlighten;
    void Awake()
    {
        // Last instance to run Awake wins; other scripts read ability assets through this static
        // reference.
        Instance = this;
    }
}

/*
 * Holds the tooltip handlers for the skill tree buttons. Each Show method passes
 * UI_Tooltip.ShowTooltip_Static a lambda that builds a fixed rich-text string: a colour-tagged
 * skill name, for the major skills a second colour-tagged line naming a transformation percentage
 * and form, then newline-separated description lines. HideTooltip asks UI_Tooltip to hide the
 * tooltip and logs that the mouse left the skill.
 */
using UnityEngine;

public class UI_SkillTooltips : MonoBehaviour
{
    /// <summary>
    /// Each Show method is a public, parameterless void, the shape a Unity UI event can call
    /// without arguments.
    /// </summary>
    public void ShowOriginTooltip() {
        // The text is passed as a lambda rather than a string; here it always returns the same
        // constant, so the delegate adds no per-call variation.
        UI_Tooltip.ShowTooltip_Static(() => {
            // Only the title sits inside the color tag, and each literal ends with \n, so every
            // literal becomes its own line in the tooltip.
            return "<color=#00ff00>Moon's Blessing</color>\n" +
                    "Blessed with the power of the moon, your attacks have the power to cleanse foes\n";
        });
    }

    public void ShowB_1Tooltip() {
        UI_Tooltip.ShowTooltip_Static(() => {
            return "<color=#00ff00>Destructive Defense</color>\n" +
                    "A lower damage melee attack that shoots a pulse of energy all around the character\n";
        });
    }

    public void ShowMC_1Tooltip() {
        UI_Tooltip.ShowTooltip_Static(() => {
            return "<color=#00ff00>Moon Dash</color>\n" +
                    "Dash through space, appearing a few metres ahead. enemies take 0.5 seconds to retarget\n";
        });
    }

    public void ShowWW_1Tooltip() {
        UI_Tooltip.ShowTooltip_Static(() => {
            return "<color=#00ff00>Forceful Jump</color>\n" +
                    "Landing on an enemy stuns them\n";
        });
    }

    public void ShowWW_2Tooltip() {
        UI_Tooltip.ShowTooltip_Static(() => {
            return "<color=#00ff00>Sharpened Claws</color>\n" +
                    "Slashing attacks penetrate multiple enemies\n";
        });
    }

    public void ShowB_2Tooltip() {
        UI_Tooltip.ShowTooltip_Static(() => {
            return "<color=#00ff00>Full Control</color>\n" +
                    "Any directional double jump\n";
        });
    }

    public void ShowMC_2Tooltip() {
        UI_Tooltip.ShowTooltip_Static(() => {
            return "<color=#00ff00>Celestial Whip</color>\n" +
                    "Attacks take the form of a celestial whip (ranged), knocking back enemies\n";
        });
    }

    /// <summary>
    /// Major tooltips add a second colour-tagged line after the title; the MAJOR_1 methods all
    /// state 50% and the MAJOR_2 methods 100%.
    /// </summary>
    public void ShowB_MAJOR_1Tooltip() {
        UI_Tooltip.ShowTooltip_Static(() => {
            // Title and transform line each carry their own closing color tag, so the description
            // lines that follow are untagged.
            return "<color=#00ff00>Omniscient Ray</color>\n" +
                    "<color=#ffa500>Transform 50% -> Balanced</color>\n" +
                    "Shoot a ray of moonlight in any direction.\n" +
                    "this ray penetrates objects and leaves a trail and lasts 15 seconds.\n" +
                    "Enemies and their attacks caught in this ray are slowed, yet your attacks are full speed\n";
        });
    }
    /// <summary>
    /// Same three-part layout as ShowB_MAJOR_1Tooltip: title, a 50% transform line naming
    /// MoonChild, then two description lines.
    /// </summary>
    public void ShowMC_MAJOR_1Tooltip() {
        UI_Tooltip.ShowTooltip_Static(() => {
            return "<color=#00ff00>Decoy</color>\n" +
                    "<color=#ffa500>Transform 50% -> MoonChild</color>\n" +
                    "Become invisible and create an ethereal decoy that draws enemy attacks.\n" +
                    "When the ability ends, your decoy snaps back to you and you become physical again\n";
        });
    }
    /// <summary>
    /// Names WereWolf in its transform line; the description spans three literals.
    /// </summary>
    public void ShowWW_MAJOR_1Tooltip() {
        UI_Tooltip.ShowTooltip_Static(() => {
            return "<color=#00ff00>Moonburst Dash</color>\n" +
                    "<color=#ffa500>Transform 50% -> WereWolf</color>\n" +
                    "Dash in any direction.\n" +
                    "Dealing delayed explosive damage to everything in your path.\n" +
                    "Each enemy you hit takes 25% more damage for 5 seconds\n";
        });
    }

    public void ShowB_3Tooltip() {
        UI_Tooltip.ShowTooltip_Static(() => {
            return "<color=#00ff00>Deflect</color>\n" +
                    "Reflect 10% of all damage taken back to opponents\n";
        });
    }

    /// <summary>
    /// ShowWW_R_4Tooltip below shows the same title and wording, apart from the full stop after
    /// power, so editing one leaves the other unchanged.
    /// </summary>
    public void ShowMC_L_3Tooltip() {
        UI_Tooltip.ShowTooltip_Static(() => {
            return "<color=#00ff00>Flow State</color>\n" +
                    "Consecutively hitting enemies generates power.\n" +
                    "Increasing your damage multiplayer, until you get hit\n";
        });
    }

    public void ShowMC_R_4Tooltip() {
        UI_Tooltip.ShowTooltip_Static(() => {
            return "<color=#00ff00>Build Momentum</color>\n" +
                    "Not being hit by enemies increases your movement speed over time, up to 20%\n";
        });
    }

    public void ShowWW_R_4Tooltip() {
        UI_Tooltip.ShowTooltip_Static(() => {
            return "<color=#00ff00>Flow State</color>\n" +
                    "Consecutively hitting enemies generates power\n" +
                    "Increasing your damage multiplayer, until you get hit\n";
        });
    }

    public void ShowWW_L_3Tooltip() {
        UI_Tooltip.ShowTooltip_Static(() => {
            return "<color=#00ff00>Redirected Rage</color>\n" +
                    "Being hit increases damage multiplier by 5% for 3 seconds\n";
        });
    }

    /// <summary>
    /// First of the 100% tooltips; its description runs over three literals, the last holding the
    /// 5% per-second scaling figure.
    /// </summary>
    public void ShowB_MAJOR_2Tooltip() {
        UI_Tooltip.ShowTooltip_Static(() => {
            return "<color=#00ff00>Deep Breath</color>\n" +
                    "<color=#ffa500>Transform 100% -> Balanced</color>\n" +
                    "You absorb the moon's energy inside you.\n" +
                    "Upon releasing the ability, or upon being hit, you release an AOE attack\n" +
                    "dealing damage in the area around you (damage and range increases by 5% per second held)\n";
            });
    }
    /// <summary>
    /// The lambda opens on its own line after the arrow, but the returned text keeps the layout of
    /// the other major tooltips.
    /// </summary>
    public void ShowWW_MAJOR_2Tooltip() {
        UI_Tooltip.ShowTooltip_Static(() =>
        {
            return "<color=#00ff00>Explosive Impact</color>\n" +
                    "<color=#ffa500>Transform 100% -> WereWolf</color>\n" +
                    "A shrill howl turns the moon red as you absorb its energy.\n" +
                    "Attacks chain enemies, exploding on impact\n";
            });
    }

    /// <summary>
    /// Its title matches the Enlighten skill type that UI_Skill checks when deciding whether to
    /// hide the object named bugged.
    /// </summary>
    public void ShowMC_MAJOR_2Tooltip() {
        UI_Tooltip.ShowTooltip_Static(() => {
            return "<color=#00ff00>Enlighten</color>\n" +
                "<color=#ffa500>Transform 100% -> MoonChild</color>\n" +
                "You become pure moonlight.\n" +
                "Enemies you touch whilst in this state reveal themselves unto you.\n" +
                "When this expires, all affected enemies and their attacks are slowed in time for 15 seconds\n";
        });
    }

    /// <summary>
    /// Takes no skill argument, so one method can close any tooltip opened above; it also writes a
    /// debug log line each time it runs.
    /// </summary>
    public void HideTooltip() {
        UI_Tooltip.HideTooltip_Static();
        Debug.Log("Mouse Left skill");
    }
}

/*
 * Follows one decoy spawned by key 3: within ten frames it walks more than 3 units right with a
 * solid box, 140 frames later both of its colliders are triggers, and 170 frames after that it is
 * destroyed.
 */
using UnityEngine;
using Xunit;

public class DecoyTests : GameTest
{
    [Fact]
    public void TheDecoyWalksItsWayThenTurnsToATriggerAndReturnsToThePlayer()
    {
        Unlock("MoonsBlessing", "MoonDash", "CelestialWhip", "Decoy", "MCFlowState", "Enlighten");
        Run("A x10", "Alpha3", "");
        var decoy = GameObject.FindGameObjectWithTag("Decoy");
        float x = decoy.transform.position.x;
        Run("x10");
        Assert.True(decoy.transform.position.x > x + 3);
        Assert.False(decoy.GetComponent<BoxCollider2D>().isTrigger);

        Run("x140");
        Assert.True(decoy.GetComponent<BoxCollider2D>().isTrigger && decoy.GetComponent<CircleCollider2D>().isTrigger);
        Run("x170");
        Assert.True(decoy == null);
    }
}

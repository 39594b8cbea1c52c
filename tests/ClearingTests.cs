/*
 * Checks that the rock clearing position destroys only a Collider on layer 13 that enters its
 * trigger: after a frame the rock's collider is gone while its GameObject stays, and the shell's
 * collider survives.
 */
using UnityEngine;
using Xunit;

public class ClearingTests : SceneTest
{
    [Fact]
    public void OnlyALayer13ColliderThatEntersIsDestroyed()
    {
        RockClearPosition clearing = Make<RockClearPosition>("RockClearPosition");
        Collider rock = Make<Collider>("Rock");
        rock.gameObject.layer = 13;
        Collider shell = Make<Collider>("Shell");

        clearing.gameObject.SendMessage("OnTriggerEnter", rock);
        clearing.gameObject.SendMessage("OnTriggerEnter", shell);
        Engine.Frame();
        Assert.False(rock);
        Assert.True(rock.gameObject);
        Assert.True(shell);
    }
}

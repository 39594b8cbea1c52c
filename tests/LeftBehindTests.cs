/*
 * Tests that RemoveSelf switches its object off once the crab is too far away or the wave is more
 * than 15 above it. The shell at y 0 stays on with the wave at 15 and goes off at 15.5. The
 * driftwood at y 10 stays on at distance 10 and goes off when the crab at y 26 is 16 away.
 */
using UnityEngine;
using Xunit;

public class LeftBehindTests : SceneTest
{
    [Fact]
    public void AnObjectIsSwitchedOffBeyondDeactivateDistanceOr15BelowTheWave()
    {
        GameObject crab = new GameObject("Crab");
        GameObject wave = new GameObject("Wave");
        RemoveSelf driftwood = Make<RemoveSelf>("Driftwood", 0, 10);
        RemoveSelf shell = Make<RemoveSelf>("Shell", 0, 0);
        driftwood.player = shell.player = crab;
        driftwood.wave = shell.wave = wave;
        wave.transform.position = new Vector3(0, 15);
        Engine.Run(0.1f);
        Assert.True(driftwood.gameObject.activeSelf);
        Assert.True(shell.gameObject.activeSelf);

        wave.transform.position = new Vector3(0, 15.5f);
        Engine.Frame();
        Assert.False(shell.gameObject.activeSelf);
        crab.transform.position = new Vector3(0, 26);
        Engine.Frame();
        Assert.False(driftwood.gameObject.activeSelf);
    }
}

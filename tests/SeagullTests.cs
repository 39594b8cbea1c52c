/*
 * Tests the seagull spawner's warning timer and its egg-driven spawn chance. Spawner builds a
 * spawner with its own score keeper. It adds child areas spaced 10 units apart at y 5, and
 * inactive indicators in a shared list, so each test can read both the spawner and the indicators
 * it switches on.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SeagullTests : SceneTest
{
    ScoreKeeper scoreKeeper;
    List<GameObject> indicators = new List<GameObject>();

    SeagullSpawner Spawner(float chance, int areas, int freeIndicators)
    {
        scoreKeeper = Make<ScoreKeeper>("ScoreKeeper");
        SeagullSpawner spawner = Make<SeagullSpawner>("SeagullSpawner");
        spawner.chanceToSpawnSeagull = chance;
        spawner.scoreKeeper = scoreKeeper;
        spawner.indicators = indicators;
        for (int i = 0; i < areas; i++)
        {
            GameObject area = new GameObject("Area");
            area.transform.position = new Vector3(i * 10, 5);
            area.transform.parent = spawner.transform;
        }
        for (int i = 0; i < freeIndicators; i++)
        {
            GameObject indicator = Make<FlyoverIndicator>("Indicator").gameObject;
            indicator.SetActive(false);
            indicators.Add(indicator);
        }
        return spawner;
    }

    [Fact]
    public void AWarningShowsAtAnAreaAfterSixSecondsOnAFreeIndicatorAndResetStartsOver()
    {
        // A chance of 1 makes a spawn certain, so only the timer decides when the warning shows,
        // and the single free indicator must be the one used.
        SeagullSpawner spawner = Spawner(1, 2, 1);
        Engine.Run(6.9f);
        Assert.False(indicators[0].activeSelf);

        // The warning is still off at 6.9 s but is on by 7.2 s.
        Engine.Run(0.3f);
        Assert.True(indicators[0].activeSelf);
        // The warning takes the first area's x and y, with a z of -0.1.
        Assert.Equal(0f, indicators[0].transform.position.x);
        Assert.Equal(5f, indicators[0].transform.position.y);
        Assert.Equal(-0.1f, indicators[0].transform.position.z);

        // Reset hides the warning and restarts the timer, so the same 6.9 s and 7.2 s checks hold
        // again.
        spawner.Reset();
        Assert.False(indicators[0].activeSelf);
        Engine.Run(6.9f);
        Assert.False(indicators[0].activeSelf);
        Engine.Run(0.3f);
        Assert.True(indicators[0].activeSelf);
    }

    [Fact]
    public void TheChanceRisesAbove200And400EggsAndResetBringsBackTheStartingOne()
    {
        // No areas and no indicators, so only the chance is observed.
        SeagullSpawner spawner = Spawner(0.05f, 0, 0);
        scoreKeeper.eggs = 401;
        // 401 eggs during the first 6 s leave the chance at 0.05, so no raise is applied in that
        // time.
        Engine.Run(6);
        Assert.Equal(0.05f, spawner.chanceToSpawnSeagull);

        // Exactly 200 is not above the threshold. 201 raises the chance to 0.1, and 401 raises it
        // to 0.15, which is 0.05 more per threshold passed.
        scoreKeeper.eggs = 200;
        Engine.Run(0.1f);
        Assert.Equal(0.05f, spawner.chanceToSpawnSeagull);
        scoreKeeper.eggs = 201;
        Engine.Frame();
        Assert.Equal(0.1f, spawner.chanceToSpawnSeagull);
        scoreKeeper.eggs = 401;
        Engine.Frame();
        Assert.Equal(0.15f, spawner.chanceToSpawnSeagull);

        spawner.Reset();
        Assert.Equal(0.05f, spawner.chanceToSpawnSeagull);
    }
}

/*
 * Tests how Pickups dresses a rock at (10, 20) with spawned children. The spawn lists hold one
 * prefab of each kind, and every chance is 1, so each roll spawns. The first test reads each
 * kind's distance from the rock and its z. The second test checks the barnacle switch and that
 * points blocked by layer-9 colliders get nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DressingTests : SceneTest
{
    Pickups pickups;
    Transform rock;

    public DressingTests()
    {
        SpawnLists lists = Make<SpawnLists>("SpawnLists");
        lists.zoneDet = new List<SpawnLists.ZoneDetails> { new SpawnLists.ZoneDetails { details = new[] { new SpawnLists.Details { detail = Prefab("Shell") } } } };
        lists.score = new List<GameObject> { Prefab("Egg") };
        lists.buffs = new List<GameObject> { Prefab("Chest") };
        lists.enemiesSmall = new List<GameObject> { Prefab("Crablet") };
        lists.barnacle = Prefab("Barnacle");
        lists.barnacleSpawnChance = 1;
        pickups = Make<Pickups>("Pickups");
        pickups.spawnList = lists;
        pickups.masterController = Make<MasterController>("MasterController");
        // Layer 9 is the only blocked layer; the second test places its blockers there.
        pickups.dontSpawnOnThis = 1 << 9;
        pickups.eggChance = pickups.buffChance = pickups.enemyChance = 1;
        rock = new GameObject("Rock").transform;
        rock.position = new Vector3(10, 20);
    }

    /// <summary>
    /// Groups the rock's children by name, each with its distance from the rock in the plane, to
    /// show which ring each kind lands on.
    /// </summary>
    Dictionary<string, List<float>> Dressing()
    {
        Dictionary<string, List<float>> rings = new Dictionary<string, List<float>>();
        foreach (Transform child in rock)
        {
            if (!rings.ContainsKey(child.name))
            {
                rings[child.name] = new List<float>();
            }
            rings[child.name].Add(Vector2.Distance(child.position, rock.position));
        }
        return rings;
    }

    [Fact]
    public void ARockGetsABarnacleEggsBuffsEnemiesAndDetailsEachOnItsRing()
    {
        for (int i = 0; i < 4; i++)
        {
            // Four calls: with barnacleSpawnChance 1 each adds exactly one barnacle, so four in
            // all.
            pickups.PickupSpawn(rock, 0);
        }

        Dictionary<string, List<float>> rings = Dressing();
        Assert.Equal(4, rings["Barnacle(Clone)"].Count);
        Assert.InRange(rings["Egg(Clone)"].Count, 1, 16);
        Assert.InRange(rings["Chest(Clone)"].Count, 1, 4);
        Assert.InRange(rings["Crablet(Clone)"].Count, 1, 16);
        Assert.InRange(rings["Shell(Clone)"].Count, 4, 20);
        // Barnacles, eggs and crablets sit 2 units out, chests 3, and shells anywhere from 1.5 to
        // 2.5.
        Assert.All(new[] { "Barnacle(Clone)", "Egg(Clone)", "Crablet(Clone)" }, name => Assert.All(rings[name], d => Assert.Equal(2f, d, 3)));
        Assert.All(rings["Chest(Clone)"], d => Assert.Equal(3f, d, 3));
        Assert.All(rings["Shell(Clone)"], d => Assert.InRange(d, 1.5f, 2.5f));
        foreach (Transform child in rock)
        {
            // Shells stay at z 0 while every other spawned child is at z -0.1.
            Assert.Equal(child.name == "Shell(Clone)" ? 0f : -0.1f, child.position.z);
        }
    }

    [Fact]
    public void NothingLandsOnABlockedPointAndNoBarnacleWhileTheyAreSwitchedOff()
    {
        // Here barnacles set to true is the switched-off state, so no barnacle appears.
        pickups.masterController.barnacles = true;
        pickups.PickupSpawn(rock, 0);
        Assert.False(Dressing().ContainsKey("Barnacle(Clone)"));

        int dressing = rock.childCount;
        // Blockers every 0.4 units over a square reaching 4 units either side of the rock cover
        // all of its rings, so the second call adds no child at all.
        for (float x = -4; x <= 4; x += 0.4f)
        {
            for (float y = -4; y <= 4; y += 0.4f)
            {
                Collider2D blocker = Make<Collider2D>("Blocker", 10 + x, 20 + y);
                blocker.gameObject.layer = 9;
            }
        }
        pickups.masterController.barnacles = false;
        pickups.PickupSpawn(rock, 0);
        Assert.Equal(dressing, rock.childCount);
    }
}

/*
 * Tests the environment spawner on a small beach. The beach has two zones, sand and reef, with one
 * obstacle and one detail each, plus matching ground and transition materials. Beach builds the
 * shared score keeper, spawn lists, pickups and crab, then adds one tile. Tile can add more tiles
 * at other y positions. Obstacles collects the first child of each spawn position that has one,
 * and tests use it to see what a tile spawned.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class WorldTests : SceneTest
{
    GameObject player;
    SpawnLists lists;
    Pickups pickups;
    ScoreKeeper scoreKeeper;
    EnvironmentSpawner spawner;

    /// <summary>A beach with a sand zone and a reef zone, the crab standing at the spawner.</summary>
    EnvironmentSpawner Beach(float y, params float[] thresholds)
    {
        scoreKeeper = Make<ScoreKeeper>("ScoreKeeper");
        // Thresholds are y positions. With 0 and 50, y 60 gives reef ground, while y 0 and y 50
        // give the sand and reef edge materials.
        scoreKeeper.zoneTresholdPosition = thresholds;
        lists = Make<SpawnLists>("SpawnLists");
        lists.zones = new List<SpawnLists.Zone> { Zone(Prefab("SandRock")), Zone(Prefab("ReefRock", "OctoCheck")) };
        lists.zoneDet = new List<SpawnLists.ZoneDetails>
        {
            new SpawnLists.ZoneDetails { details = new[] { new SpawnLists.Details { detail = Prefab("Shell") } } },
            new SpawnLists.ZoneDetails { details = new[] { new SpawnLists.Details { detail = Prefab("Coral") } } }
        };
        lists.score = new List<GameObject>();
        lists.buffs = new List<GameObject>();
        lists.enemiesSmall = new List<GameObject>();
        // OnValidate makes the lists compute their weights and ranges before anything spawns.
        lists.gameObject.SendMessage("OnValidate");
        pickups = Make<Pickups>("Pickups");
        pickups.spawnList = lists;
        pickups.masterController = Make<MasterController>("MasterController");
        player = Make<CrabBehaviour>("Crab", 0, y).gameObject;
        return spawner = Tile(y);
    }

    EnvironmentSpawner Tile(float y)
    {
        EnvironmentSpawner tile = Make<EnvironmentSpawner>("Spawner", 0, y);
        tile.player = player;
        tile.spawnList = lists;
        tile.spawnPositionsParent = new GameObject("SpawnPositions").transform;
        tile.pickups = pickups;
        tile.scoreKeeper = scoreKeeper;
        tile.ground = Make<MeshRenderer>("Ground");
        tile.groundTextures = new[] { new Material { name = "Sand" }, new Material { name = "Reef" } };
        tile.transitionTexture = new[] { new Material { name = "SandEdge" }, new Material { name = "ReefEdge" } };
        return tile;
    }

    static SpawnLists.Zone Zone(params GameObject[] obstacles)
    {
        SpawnLists.Zone zone = new SpawnLists.Zone { obstacles = new SpawnLists.Obstacles[obstacles.Length] };
        for (int i = 0; i < obstacles.Length; i++)
        {
            // Weights are 1, 2, 3 in order, so a three-obstacle zone totals 6.
            zone.obstacles[i] = new SpawnLists.Obstacles { obstacle = obstacles[i], dropWeight = i + 1 };
        }
        return zone;
    }

    static List<Transform> Obstacles(EnvironmentSpawner tile)
    {
        List<Transform> obstacles = new List<Transform>();
        foreach (Transform spawnPosition in tile.spawnPositionsParent)
        {
            // Spawn positions with no child hold no obstacle and are skipped.
            if (spawnPosition.childCount > 0)
            {
                obstacles.Add(spawnPosition.GetChild(0));
            }
        }
        return obstacles;
    }

    [Fact]
    public void ObstaclesOfTheZoneAppearNearTheCrabAreDressedOnceAndGoWhenItWalksAway()
    {
        Beach(60, 0, 50);
        Engine.Run(0.3f);

        // The tile lays out 36 spawn positions.
        Assert.Equal(36, spawner.spawnPositionsParent.childCount);
        Assert.Equal("Reef", spawner.ground.sharedMaterial.name);
        List<Transform> obstacles = Obstacles(spawner);
        Assert.NotEmpty(obstacles);
        foreach (Transform obstacle in obstacles)
        {
            float distance = Vector2.Distance(player.transform.position, obstacle.parent.position);
            Assert.Equal("ReefRock(Clone)", obstacle.name);
            // Every obstacle is within spawnDistance, scaled 1 to 1.5 and turned at most 75
            // degrees. Only those nearer than detailSpawnDistance are tagged and given a detail
            // child.
            Assert.True(distance < spawner.spawnDistance);
            Assert.InRange(obstacle.localScale.x, 1f, 1.5f);
            Assert.InRange(obstacle.rotation.eulerAngles.z, -75f, 75f);
            Assert.Equal(distance < spawner.detailSpawnDistance, obstacle.tag == "Tagged");
            Assert.Equal(distance < spawner.detailSpawnDistance, obstacle.childCount > 0);
        }
        // Another 0.3 s leaves the detail count unchanged, so details are added once.
        int details = obstacles[0].childCount;
        Engine.Run(0.3f);
        Assert.Equal(details, obstacles[0].childCount);

        // At y 200 the crab is out of range, so every obstacle goes and the old one tests false as
        // a destroyed Unity object.
        player.transform.position = new Vector3(0, 200);
        Engine.Run(0.3f);
        Assert.Empty(Obstacles(spawner));
        Assert.False(obstacles[0]);
    }

    [Fact]
    public void GroundIsTheTransitionOnAThresholdAndTheLastZonePastTheLastUsedOne()
    {
        Beach(0, 0, 50);
        Engine.Run(0.3f);
        Assert.Equal("SandEdge", spawner.ground.sharedMaterial.name);
        Assert.All(Obstacles(spawner), o => Assert.Equal("SandRock(Clone)", o.name));
        // At y 0, no obstacle is within 5 units of the crab's start.
        Assert.All(Obstacles(spawner), o => Assert.True(Vector2.Distance(o.parent.position, new Vector2(0, 0)) > 5));

        Engine.Clear();
        Beach(50, 0, 50);
        Engine.Frame();
        Assert.Equal("ReefEdge", spawner.ground.sharedMaterial.name);

        Engine.Clear();
        // The third threshold has no zone of its own, so at y 500 the ground is reef, the last
        // zone.
        Beach(500, 0, 50, 0);
        Engine.Run(0.3f);
        Assert.Equal("Reef", spawner.ground.sharedMaterial.name);
        Assert.All(Obstacles(spawner), o => Assert.Equal("ReefRock(Clone)", o.name));
    }

    [Fact]
    public void RestartTogglesTheFirstTileSwitchesOffTheOthersAndTakesThemBackToTheirStart()
    {
        EnvironmentSpawner first = Beach(10, 0, 50);
        EnvironmentSpawner second = Tile(55);
        player.transform.position = new Vector3(0, 30);
        SandController sandController = Make<SandController>("SandController");
        sandController.environmentSpawners = new List<EnvironmentSpawner> { first, second };
        Engine.Run(0.3f);
        Assert.NotEmpty(Obstacles(first));
        Assert.NotEmpty(Obstacles(second));
        Assert.Equal("Reef", second.ground.sharedMaterial.name);
        // Moving the second tile and changing the barnacle chance gives Reset something to undo.
        second.transform.position = new Vector3(0, 80);
        lists.barnacleSpawnChance = 0.5f;

        // After both resets and one frame, the first tile is on and the second is off, back at y
        // 55. Neither tile has obstacles, the second's ground is sand, and the chance is 0.05
        // again.
        sandController.Reset();
        lists.Reset();
        Engine.Frame();
        Assert.True(first.gameObject.activeSelf);
        Assert.False(second.gameObject.activeSelf);
        Assert.Equal(55f, second.transform.position.y);
        Assert.Empty(Obstacles(first));
        Assert.Empty(Obstacles(second));
        Assert.Equal("Sand", second.ground.sharedMaterial.name);
        Assert.Equal(0.05f, lists.barnacleSpawnChance);
    }

    [Fact]
    public void SpawnListsWeighsObstaclesAndNamesThemAndGivesNanWithoutWeight()
    {
        SpawnLists lists = Make<SpawnLists>("SpawnLists");
        lists.zones = new List<SpawnLists.Zone> { Zone(Prefab("Rock"), Prefab("Urchin"), Prefab("Octopus")), Zone(Prefab("Weed")) };
        // Zone 1's only obstacle gets weight 0, so that zone has no weight at all.
        lists.zones[1].obstacles[0].dropWeight = 0;
        lists.gameObject.SendMessage("OnValidate");

        SpawnLists.Obstacles[] obstacles = lists.zones[0].obstacles;
        Assert.Equal(6, lists.zones[0].totalWeight);
        // Each range runs from the previous end to that end plus the weight: 0–1, 1–3, 3–6, so
        // Octopus gets 3 of 6, which is 50 percent.
        Assert.Equal(new[] { 0, 1, 3 }, new[] { obstacles[0].rangeFrom, obstacles[1].rangeFrom, obstacles[2].rangeFrom });
        Assert.Equal(new[] { 1, 3, 6 }, new[] { obstacles[0].rangeTo, obstacles[1].rangeTo, obstacles[2].rangeTo });
        Assert.Equal(50f, obstacles[2].dropPercent, 3);
        // Each obstacle entry is named after its prefab.
        Assert.Equal("Urchin", obstacles[1].name);
        // A zone with no weight yields an obstacle named "nan".
        Assert.Equal("nan", lists.RandomObstacle(1).name);
    }
}

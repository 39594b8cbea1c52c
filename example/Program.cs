// The start: does the engine's part for the scripts in src/. It builds the beach as the scene would hold it,
// runs frames, passes on camera, physics and button events, and prints what each job does.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Makes a scene object carrying T at world (x, y) and returns that component; like every
    /// object built here, it gets its Awake and Start from the next Engine.Frame.
    /// </summary>
    static T Add<T>(string name, float x = 0, float y = 0) where T : Component
    {
        GameObject go = new GameObject(name, typeof(T));
        go.transform.position = new Vector3(x, y);
        return go.GetComponent<T>();
    }

    /// <summary>
    /// Assigning transform.parent keeps the world position, so the child stays at the origin: under
    /// a tile at y 10 its localPosition becomes (0, -10).
    /// </summary>
    static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        GameObject child = new GameObject(name, components);
        child.transform.parent = parent.transform;
        return child;
    }

    /// <summary>
    /// Engine.Prefab takes the object out of the scene, so it gets no frames and serves only as a
    /// source for Instantiate.
    /// </summary>
    static GameObject Prefab(string name, string tag = "Untagged", params Type[] components)
    {
        return Engine.Prefab(new GameObject(name, components) { tag = tag });
    }

    /// <summary>
    /// Builds a chest pickup: a tagged root with a Model child holding an Animator and, when
    /// modelInside is set, an Inner child under Model with its own Animator.
    /// </summary>
    static GameObject Buff(string name, string tag, bool modelInside)
    {
        GameObject buff = new GameObject(name) { tag = tag };
        GameObject model = Child(buff, "Model", typeof(Animator));
        if (modelInside)
        {
            Child(model, "Inner", typeof(Animator));
        }
        return Engine.Prefab(buff);
    }

    /// <summary>
    /// Pairs each obstacle prefab with its drop weight, in the order given.
    /// </summary>
    static SpawnLists.Zone Zone(string name, params (GameObject obstacle, int weight)[] obstacles)
    {
        return new SpawnLists.Zone { zoneName = name, obstacles = obstacles.Select(o => new SpawnLists.Obstacles { obstacle = o.obstacle, dropWeight = o.weight }).ToArray() };
    }

    /// <summary>
    /// Each detail name becomes a separate prefab of that name.
    /// </summary>
    static SpawnLists.ZoneDetails Details(string name, params string[] details)
    {
        return new SpawnLists.ZoneDetails { zoneName = name, details = details.Select(d => new SpawnLists.Details { detail = Prefab(d) }).ToArray() };
    }

    /// <summary>
    /// Places a spawner at (0, y) wired to the shared crab, lists, pickups and score keeper; its
    /// SpawnPositions and Ground children stay at the world origin, as explained at Child.
    /// </summary>
    static EnvironmentSpawner Tile(string name, float y, GameObject crab, SpawnLists lists, Pickups pickups, ScoreKeeper scoreKeeper)
    {
        EnvironmentSpawner tile = Add<EnvironmentSpawner>(name, 0, y);
        tile.player = crab;
        tile.spawnList = lists;
        tile.pickups = pickups;
        tile.scoreKeeper = scoreKeeper;
        tile.spawnPositionsParent = Child(tile.gameObject, "SpawnPositions").transform;
        tile.ground = Child(tile.gameObject, "Ground", typeof(MeshRenderer)).GetComponent<MeshRenderer>();
        tile.groundTextures = new[] { new Material { name = "Sand" }, new Material { name = "Reef" } };
        tile.transitionTexture = new[] { new Material { name = "SandToReef" }, new Material { name = "ReefToDeep" } };
        return tile;
    }

    /// <summary>
    /// Gathers what the tiles have spawned: for each direct child of a tile's spawnPositionsParent
    /// that holds anything, its first child; empty positions add nothing.
    /// </summary>
    static List<Transform> Obstacles(params EnvironmentSpawner[] tiles)
    {
        List<Transform> obstacles = new List<Transform>();
        foreach (EnvironmentSpawner tile in tiles)
        {
            obstacles.AddRange(tile.spawnPositionsParent.Cast<Transform>().Where(p => p.childCount > 0).Select(p => p.GetChild(0)));
        }
        return obstacles;
    }

    /// <summary>
    /// Returns the names of the direct children of all given transforms, with duplicates kept so
    /// they can be counted.
    /// </summary>
    static List<string> Children(IEnumerable<Transform> parents)
    {
        return parents.SelectMany(p => p.Cast<Transform>()).Select(c => c.name).ToList();
    }

    /// <summary>
    /// Steps the crab up 0.2 per frame, with one Engine.Frame per step, until it reaches toY: from
    /// 0 to 30 that is about 150 frames, or 3 s at the default 0.02 s. A crab already at or past
    /// toY runs no frame.
    /// </summary>
    static void Walk(Transform crab, float toY)
    {
        while (crab.position.y < toY)
        {
            crab.position += new Vector3(0, 0.2f);
            Engine.Frame();
        }
    }

    static void Main()
    {
        PlayerPrefsManager.SetInitialValues();

        CrabBehaviour crab = Add<CrabBehaviour>("Crab");
        crab.tag = "Player";
        Collider2D crabCollider = crab.gameObject.AddComponent<Collider2D>();
        ScoreKeeper scoreKeeper = Add<ScoreKeeper>("ScoreKeeper");
        // The zero at index 2 ends the thresholds, so two are used, from y 0 and from y 35; the
        // tiles made below at y 10 and y 40 lie on either side of 35.
        scoreKeeper.zoneTresholdPosition = new float[] { 0, 35, 0 };
        Add<MasterController>("MasterController");
        Add<Progression>("Progression");

        // Built in the scene first so its children can be attached, then turned into a prefab
        // below; Engine.Prefab takes the children out of the scene with it.
        ChestBehaviour chest = new GameObject("Chest", typeof(ChestBehaviour)).GetComponent<ChestBehaviour>();
        // Lid is the chest's first child, which is why the spawned copy's lid is read with
        // GetChild(0) further down.
        Child(chest.gameObject, "Lid", typeof(Animator));
        chest.pickups = new List<GameObject> { Buff("Shoes", "SpeedBuff", false), Buff("Googles", "GooglesBuff", true), Buff("Knife", "KnifeBuff", true) };
        chest.glasses = Buff("Glasses", "Untagged", true);
        Engine.Prefab(chest.gameObject);

        SpawnLists lists = Add<SpawnLists>("SpawnLists");
        lists.zones = new List<SpawnLists.Zone>
        {
            Zone("Sand", (Prefab("Rock"), 3), (Prefab("OctoRock", "OctoCheck"), 1)),
            Zone("Reef", (Prefab("CoralRock"), 2), (Prefab("UrchinRock"), 1))
        };
        lists.zoneDet = new List<SpawnLists.ZoneDetails> { Details("Sand", "Shell", "Pebble"), Details("Reef", "Coral", "Weed") };
        lists.score = new List<GameObject> { Prefab("Egg") };
        lists.buffs = new List<GameObject> { chest.gameObject };
        lists.enemiesSmall = new List<GameObject> { Prefab("Crablet") };
        lists.barnacle = Prefab("Barnacle");
        // Called by hand once every list is set, so whatever OnValidate derives from them sees the
        // final lists.
        lists.gameObject.SendMessage("OnValidate");

        Pickups pickups = Add<Pickups>("Pickups");
        pickups.spawnList = lists;
        // Found only because MasterController was added to the scene above and is active.
        pickups.masterController = UnityEngine.Object.FindObjectOfType<MasterController>();
        // A layer mask with only bit 9 set, that is layer 9.
        pickups.dontSpawnOnThis = 1 << 9;
        pickups.buffChance = 1;
        EnvironmentSpawner sand = Tile("SandTile", 10, crab.gameObject, lists, pickups, scoreKeeper);
        EnvironmentSpawner reef = Tile("ReefTile", 40, crab.gameObject, lists, pickups, scoreKeeper);
        SandController sandController = Add<SandController>("SandController");
        sandController.environmentSpawners = new List<EnvironmentSpawner> { sand, reef };

        SeagullSpawner seagulls = Add<SeagullSpawner>("SeagullSpawner");
        seagulls.scoreKeeper = scoreKeeper;
        seagulls.indicators = new List<GameObject>();
        // Adds three Area children at local x -8, 0 and 8 (i * 8 - 8 for i = 0, 1, 2), all at y
        // 20, each with a matching indicator that starts switched off; counting active indicators
        // later shows the warnings raised.
        for (int i = 0; i < 3; i++)
        {
            Child(seagulls.gameObject, "Area").transform.localPosition = new Vector3(i * 8 - 8, 20);
            GameObject indicator = Add<FlyoverIndicator>("Indicator").gameObject;
            indicator.SetActive(false);
            seagulls.indicators.Add(indicator);
        }

        GameObject canvas = new GameObject("Canvas");
        GameObject glass = Child(canvas, "Glass", typeof(Image));
        glass.SetActive(false);
        InkSpawner ink = Child(canvas, "InkSpawner", typeof(InkSpawner)).GetComponent<InkSpawner>();
        // RectTransform in the type list makes the prefab's transform a RectTransform, and
        // Engine.Copy keeps that kind for each instance.
        ink.splat = Prefab("InkSplat", "Untagged", typeof(RectTransform), typeof(Image), typeof(Splatter));
        // Set on the prefab's Splatter; Engine.Copy gives each instance its own copy of the list.
        ink.splat.GetComponent<Splatter>().sprites = new List<Sprite> { new Sprite { name = "Blot" }, new Sprite { name = "Drip" } };

        SetCameraTransform cameras = Add<SetCameraTransform>("CameraSwitch");
        cameras.homeCamera = Add<Camera>("HomeCamera");
        cameras.mainCamera = Add<Camera>("MainCamera");
        // Only the home camera starts active, so the camera switch below has a state to flip.
        cameras.mainCamera.gameObject.SetActive(false);

        PromoPrompt promo = Add<PromoPrompt>("PromoPrompt");
        promo.promo = Child(promo.gameObject, "Promo");
        promo.dim = Child(promo.gameObject, "Dim");
        promo.promo.SetActive(false);
        promo.dim.SetActive(false);
        Purchaser purchaser = Add<Purchaser>("Purchaser");

        // Placed at (100, 100), away from the tiles; the loot probe further down looks at (100,
        // 104).
        LootBox lootBox = Add<LootBox>("LootBox", 100, 100);
        lootBox.lootTable = new LootTable();
        // Once the table's ranges are computed, weights 1 and 3 become [0,1) and [1,4), so Hat
        // drops one time in four and Scarf three.
        foreach ((string name, int weight) in new[] { ("Hat", 1), ("Scarf", 3) })
        {
            GameObject loot = Prefab(name, "Untagged", typeof(MeshRenderer), typeof(Collider2D));
            // Layer 12 is what the 1 << 12 mask of the OverlapCircle probe below selects.
            loot.layer = 12;
            // Only the shared material is set; reading renderer.material later makes the renderer
            // its own copy.
            loot.GetComponent<MeshRenderer>().sharedMaterial = new Material { name = "Cloth" };
            lootBox.lootTable.lootDropItems.Add(new LootTable.LootDropItem { item = loot, texture = new Texture { name = name + "Pattern" }, dropWeight = weight });
        }
        lootBox.gameObject.SendMessage("OnValidate");

        RemoveSelf driftwood = Add<RemoveSelf>("Driftwood", 3, 2);
        driftwood.player = crab.gameObject;
        driftwood.wave = new GameObject("Wave");
        driftwood.wave.transform.position = new Vector3(0, -20);
        RockClearPosition clearing = Add<RockClearPosition>("RockClearPosition");
        Collider rockCollider = Add<Collider>("RockCollider");
        // The rock collider is on layer 13, while the shell collider keeps the default layer 0.
        rockCollider.gameObject.layer = 13;
        Collider shellCollider = Add<Collider>("ShellCollider");

        // The first frame gives Awake, OnEnable and Start to everything built so far, so the promo
        // state is read only after its scripts have run once.
        Engine.Frame();
        Console.WriteLine("Promo before sign-in is stored: shown " + promo.promo.activeSelf);

        Walk(crab.transform, 30);
        List<Transform> obstacles = Obstacles(sand, reef);
        // An obstacle's parent is its spawn position, whose parent is SpawnPositions, whose parent
        // is the tile, so each group is keyed by tile name and obstacle name.
        Console.WriteLine("World at y 30: " + string.Join(", ", obstacles.GroupBy(o => o.parent.parent.parent.name + " " + o.name).Select(g => g.Count() + " " + g.Key)));
        Console.WriteLine("Ground: " + sand.ground.sharedMaterial.name + " and " + reef.ground.sharedMaterial.name);
        List<Transform> dressed = obstacles.Where(o => o.tag == "Tagged").ToList();
        Console.WriteLine("Dressing on " + dressed.Count + " rocks: " + string.Join(", ", Children(dressed).GroupBy(n => n).Select(g => g.Count() + " " + g.Key)));

        // The chest prefab was taken out of the scene, so this finds the first active spawned
        // copy.
        ChestBehaviour spawnedChest = UnityEngine.Object.FindObjectOfType<ChestBehaviour>();
        spawnedChest.gameObject.SendMessage("OnBecameVisible");
        // Child 0 is the copied Lid, since Engine.Copy copies children in order.
        Animator lid = spawnedChest.transform.GetChild(0).GetComponent<Animator>();
        Console.WriteLine("Chest seen: " + lid.playedState);
        // The crab's collider is handed in as the event argument; Engine.Call passes it only if
        // OnTriggerEnter2D takes a parameter.
        spawnedChest.gameObject.SendMessage("OnTriggerEnter2D", crabCollider);
        // 0.4 s is 20 frames of 0.02 s.
        Engine.Run(0.4f);
        Console.WriteLine("Chest opened (" + lid.playedState + "): " + spawnedChest.transform.GetChild(1).name + "; crab has speed " + crab.speedBuff + ", googles " + crab.googlesBuff + ", knife " + crab.knifeBuff);
        Engine.Run(2);
        // A destroyed object converts to false, so this prints true once the chest is gone.
        Console.WriteLine("Chest gone after 2 s: " + !spawnedChest);

        // Eggs are set directly; nothing here counts them up.
        scoreKeeper.eggs = 250;
        Walk(crab.transform, 70);
        Console.WriteLine("Eggs 250, y 70: seagull chance " + seagulls.chanceToSpawnSeagull + ", sand tile obstacles left " + Obstacles(sand).Count);
        scoreKeeper.eggs = 450;
        Engine.Run(3);
        Console.WriteLine("Eggs 450: seagull chance " + seagulls.chanceToSpawnSeagull + ", warnings shown " + seagulls.indicators.Count(i => i.activeSelf));
        Console.WriteLine("Driftwood left behind: active " + driftwood.gameObject.activeSelf);

        glass.SetActive(true);
        ink.SpawnInk(true);
        Engine.Run(0.5f);
        List<Splatter> splats = ink.transform.Cast<Transform>().Select(t => t.GetComponent<Splatter>()).ToList();
        Console.WriteLine("Inked with goggles: " + splats.Count + " splats, colour alpha " + splats[0].splatColor.a + ", image alpha " + splats[0].GetComponent<Image>().color.a);
        Engine.Run(1.6f);
        Console.WriteLine("Splats left after 2 s: " + ink.transform.childCount);
        glass.SetActive(false);
        ink.SpawnInk(false);
        Engine.Run(0.5f);
        Console.WriteLine("Inked without: image alpha " + ink.transform.GetChild(0).GetComponent<Image>().color.a);

        PlayerPrefsManager.SetAutomaticSignIn(true);
        Engine.Frame();
        Console.WriteLine("Promo after sign-in is stored: shown " + promo.promo.activeSelf + ", dim " + promo.dim.activeSelf);
        promo.Claim();
        Console.WriteLine("Promo claimed: skin " + PlayerPrefsManager.GetCharacterTexture());

        purchaser.Buy1000Barnacles();
        purchaser.Buy5000Barnacles();
        purchaser.Buy10000Barnacles();
        purchaser.RestorePurchases();
        Console.WriteLine("Barnacles: " + PlayerPrefsManager.GetBarnacles());

        cameras.CameraSwitch();
        Console.WriteLine("Camera switched: main on " + cameras.mainCamera.isActiveAndEnabled + ", home on " + cameras.homeCamera.isActiveAndEnabled);

        lootBox.OpenChest();
        GameObject drop = Physics2D.OverlapCircle(new Vector2(100, 104), 0.1f, 1 << 12).gameObject;
        Renderer dropRenderer = drop.GetComponent<Renderer>();
        Console.WriteLine("Loot dropped: " + drop.name + " with " + dropRenderer.material.mainTexture.name + ", scale " + drop.transform.localScale.x);

        // Delivered by hand as the physics engine would, one collider per call.
        clearing.gameObject.SendMessage("OnTriggerEnter", rockCollider);
        clearing.gameObject.SendMessage("OnTriggerEnter", shellCollider);
        // Destroy takes effect only at the end of a frame, so without this frame both colliders
        // would still read as kept.
        Engine.Frame();
        Console.WriteLine("Clearing: rock collider kept " + (bool)rockCollider + ", shell collider kept " + (bool)shellCollider);

        // Changed before the restart so the value printed afterwards shows whether lists.Reset
        // puts it back.
        lists.barnacleSpawnChance = 0.5f;
        Console.WriteLine("Before restart: obstacles " + Obstacles(sand, reef).Count + ", splats " + ink.transform.childCount + ", warnings " + seagulls.indicators.Count(i => i.activeSelf));
        // The four resets run before the next frame; any Destroy they call takes effect only at
        // the end of that Frame, so the counts printed after it reflect the restart.
        sandController.Reset();
        lists.Reset();
        seagulls.Reset();
        ink.Reset();
        Engine.Frame();
        Console.WriteLine("After restart: obstacles " + Obstacles(sand, reef).Count + ", splats " + ink.transform.childCount + ", warnings " + seagulls.indicators.Count(i => i.activeSelf)
            + ", seagull chance " + seagulls.chanceToSpawnSeagull + ", barnacle chance " + lists.barnacleSpawnChance + ", sand ground " + sand.ground.sharedMaterial.name + ", reef tile on " + reef.gameObject.activeSelf);
    }
}

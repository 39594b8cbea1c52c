/*
 * Tests the chest against a crab tagged Player. The lid idles only while the chest is visible. The
 * crab's touch opens the chest and, after a delay, grants the buff of its single pickup. Other
 * colliders open nothing. Glasses join a chest's pickup pool only if the progression flag was set
 * before that chest was made. Chests are copies of a built prefab with the lid at child 0, and
 * each buff prefab carries an animated model.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ChestTests : SceneTest
{
    readonly Progression progression;
    readonly CrabBehaviour crab;
    readonly Collider2D crabCollider;

    /// <summary>
    /// Each test gets a fresh progression and a crab tagged Player with its own 2D collider; that
    /// collider is what the tests pass to the chest's trigger.
    /// </summary>
    public ChestTests()
    {
        progression = Make<Progression>("Progression");
        crab = Make<CrabBehaviour>("Crab");
        crab.tag = "Player";
        crabCollider = crab.gameObject.AddComponent<Collider2D>();
    }

    /// <summary>A chest copied from its prefab, as Pickups places it, with a lid that animates.</summary>
    static ChestBehaviour Chest(GameObject pickup)
    {
        GameObject chest = new GameObject("Chest", typeof(ChestBehaviour));
        // The lid is parented first so it is child 0; a buff the chest spawns later appears as
        // child 1, where the first test reads it.
        new GameObject("Lid", typeof(Animator)).transform.parent = chest.transform;
        chest.GetComponent<ChestBehaviour>().pickups = new List<GameObject> { pickup };
        chest.GetComponent<ChestBehaviour>().glasses = Buff("Glasses", "Untagged", false);
        // The tests work on an instantiated copy of the prefab, as Pickups places chests, not on
        // the object built above.
        return Object.Instantiate(Engine.Prefab(chest)).GetComponent<ChestBehaviour>();
    }

    static GameObject Buff(string name, string tag, bool modelInside)
    {
        GameObject buff = new GameObject(name) { tag = tag };
        GameObject model = new GameObject("Model", typeof(Animator));
        model.transform.parent = buff.transform;
        // Goggles and knife get an extra animated child under the model, where their animation is
        // checked; shoes play theirs on the model itself.
        if (modelInside)
        {
            new GameObject("Inner", typeof(Animator)).transform.parent = model.transform;
        }
        return Engine.Prefab(buff);
    }

    [Fact]
    public void TheCrabOpensTheChestOnceAndGetsTheBuffOfItsPickup()
    {
        ChestBehaviour chest = Chest(Buff("Shoes", "SpeedBuff", false));
        Animator lid = chest.transform.GetChild(0).GetComponent<Animator>();
        chest.gameObject.SendMessage("OnBecameVisible");
        Assert.Equal("Idle", lid.playedState);
        Assert.True(lid.isPlaying);
        chest.gameObject.SendMessage("OnBecameInvisible");
        Assert.False(lid.isPlaying);

        chest.gameObject.SendMessage("OnTriggerEnter2D", crabCollider);
        Assert.Equal("Open", lid.playedState);
        // No buff 0.2 seconds after opening; after a second touch and 0.5 more seconds, 0.7 in
        // all, the buff is given and shown as child 1.
        Engine.Run(0.2f);
        Assert.False(crab.speedBuff);
        chest.gameObject.SendMessage("OnTriggerEnter2D", crabCollider);
        Engine.Run(0.5f);
        Assert.True(crab.speedBuff);
        Assert.Equal(2, chest.transform.childCount);
        Assert.Equal("Speed", chest.transform.GetChild(1).GetChild(0).GetComponent<Animator>().playedState);
        // By 2.4 seconds after opening the chest is destroyed, and a destroyed Unity object tests
        // as false.
        Engine.Run(1.7f);
        Assert.False(chest);
    }

    [Fact]
    public void GooglesAndKnifePlayTheirAnimationAndAnythingButTheCrabOpensNothing()
    {
        ChestBehaviour googles = Chest(Buff("Googles", "GooglesBuff", true));
        ChestBehaviour knife = Chest(Buff("Knife", "KnifeBuff", true));
        // An untagged collider named Seagull: after 0.5 seconds the lid has played nothing and no
        // buff child has appeared.
        googles.gameObject.SendMessage("OnTriggerEnter2D", Make<Collider2D>("Seagull"));
        Engine.Run(0.5f);
        Assert.Null(googles.transform.GetChild(0).GetComponent<Animator>().playedState);
        Assert.Equal(1, googles.transform.childCount);

        googles.gameObject.SendMessage("OnTriggerEnter2D", crabCollider);
        knife.gameObject.SendMessage("OnTriggerEnter2D", crabCollider);
        Engine.Run(0.5f);
        Assert.True(crab.googlesBuff);
        Assert.True(crab.knifeBuff);
        Assert.False(crab.speedBuff);
        Assert.Equal("Googles", googles.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Animator>().playedState);
        Assert.Equal("Knife", knife.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Animator>().playedState);
    }

    [Fact]
    public void GlassesJoinThePoolOnlyOfChestsMadeAfterOctoTriggerIsSet()
    {
        GameObject shoes = Buff("Shoes", "SpeedBuff", false);
        ChestBehaviour before = Chest(shoes);
        // The flag is set between the two chests, so only the second one's pickups gain its
        // glasses prefab, after the shoes.
        progression.octoTrigger = true;
        ChestBehaviour after = Chest(shoes);

        Assert.Equal(new[] { shoes }, before.pickups);
        Assert.Equal(new[] { shoes, after.glasses }, after.pickups);
    }
}

/*
 * Tests that OnValidate turns drop weights into ranges and that OpenChest spawns an item by weight
 * above the box. With weights 0, 1 and 1 the ranges run 0 to 0, 0 to 1 and 1 to 2, for a total of
 * 2, so the zero-weight hat is never picked. The dropped item gets its own texture on its own
 * material, which leaves the shared cloth untextured. It is also scaled to 7 and placed 4 units
 * above the box.
 */
using UnityEngine;
using Xunit;

public class LootBoxTests : SceneTest
{
    [Fact]
    public void OpenChestDropsAnItemByWeightWithItsTextureOnItsOwnMaterial()
    {
        LootBox box = Make<LootBox>("LootBox", 10, 20);
        box.lootTable = new LootTable();
        Material cloth = new Material { name = "Cloth" };
        foreach ((string name, int weight) in new[] { ("Hat", 0), ("Scarf", 1), ("Boots", 1) })
        {
            GameObject item = new GameObject(name, typeof(MeshRenderer));
            item.GetComponent<MeshRenderer>().sharedMaterial = cloth;
            box.lootTable.lootDropItems.Add(new LootTable.LootDropItem { item = Engine.Prefab(item), texture = new Texture { name = name }, dropWeight = weight });
        }
        box.gameObject.SendMessage("OnValidate");
        Assert.Equal(2, box.lootTable.totalWeight);
        Assert.Equal(new[] { 0, 0, 1 }, box.lootTable.lootDropItems.ConvertAll(i => i.rangeFrom));
        Assert.Equal(new[] { 0, 1, 2 }, box.lootTable.lootDropItems.ConvertAll(i => i.rangeTo));

        box.OpenChest();
        MeshRenderer loot = Object.FindObjectOfType<MeshRenderer>();
        Assert.NotEqual("Hat(Clone)", loot.name);
        Assert.Equal(loot.name.Replace("(Clone)", ""), loot.material.mainTexture.name);
        Assert.Null(cloth.mainTexture);
        Assert.Equal(7f, loot.transform.localScale.x);
        Assert.Equal(10f, loot.transform.position.x);
        Assert.Equal(24f, loot.transform.position.y);
    }
}

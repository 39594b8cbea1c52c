/*
 * Turns each item's dropWeight into a slice of one integer range and picks the item whose slice
 * holds a random draw. CalculateLoot has to run after lootDropItems changes, because
 * PickLootDropItem reads only the stored ranges and totalWeight.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// LootBox's drops. Weights become consecutive half-open ranges, as in SpawnLists: weights 3 and 1
/// give [0,3) and [3,4), with totalWeight 4.
/// </summary>
[Serializable]
public class LootTable
{
    public List<LootDropItem> lootDropItems = new List<LootDropItem>();
    [HideInInspector]
    public int totalWeight;

    public void CalculateLoot()
    {
        int rangeVal = 0;
        foreach (LootDropItem item in lootDropItems)
        {
            item.rangeFrom = rangeVal;
            rangeVal += item.dropWeight;
            item.rangeTo = rangeVal;
        }
        totalWeight = rangeVal;
    }

    public KeyValuePair<GameObject, Texture> PickLootDropItem()
    {
        // The upper bound is excluded, so with totalWeight 4 the draw is 0 to 3 and lands in
        // exactly one slice; an item with weight 0 gets an empty slice and is never picked.
        int randomVal = UnityEngine.Random.Range(0, totalWeight);
        foreach (LootDropItem item in lootDropItems)
        {
            if (randomVal >= item.rangeFrom && randomVal < item.rangeTo)
            {
                return new KeyValuePair<GameObject, Texture>(item.item, item.texture);
            }
        }
        // Reached when no slice holds the draw, for example with totalWeight 0, where the draw is
        // 0; both key and value are then null.
        return new KeyValuePair<GameObject, Texture>();
    }

    [Serializable]
    public class LootDropItem
    {
        [HideInInspector]
        public int rangeFrom;
        [HideInInspector]
        public int rangeTo;
        public GameObject item;
        public Texture texture;
        public int dropWeight;
    }
}

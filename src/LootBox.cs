/*
 * Drops one item picked from a LootTable and puts the paired texture on the spawned model.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class LootBox : MonoBehaviour
{
  public LootTable lootTable;


    private void OnValidate()
    {
        // Unity calls OnValidate in the editor when inspector values change, keeping the table's
        // computed values up to date.
        lootTable.CalculateLoot();
    }

    public void OpenChest()
    {
        DropLoot();

    }

    private void DropLoot()
    {
        KeyValuePair<GameObject, Texture> lootDropItem = lootTable.PickLootDropItem();
        GameObject loot = Instantiate(lootDropItem.Key, transform.position, lootDropItem.Key.transform.rotation);
        // Only the first Renderer found in the spawned hierarchy gets the texture.
        loot.GetComponentInChildren<Renderer>().material.mainTexture = lootDropItem.Value;
        loot.transform.localScale = new Vector3(7, 7, 7);
        loot.transform.position += new Vector3(0, 4, 0);
    }
}

/*
 * Decorates one obstacle rock with collectibles, enemies and scenery. Categories are tried in
 * order: an optional barnacle, then a random number of egg, buff and small-enemy attempts, each
 * needing its own chance roll, and finally one or more details from the zone's list. A candidate
 * spot is dropped without retrying if a collider on the dontSpawnOnThis layers already overlaps
 * it. Everything spawned is parented to the rock.
 */
using UnityEngine;
using System;

public class Pickups : MonoBehaviour
{
	public SpawnLists spawnLists;
	public LayerMask dontSpawnOnThis;
	public SpawnLists spawnList;
	public MasterController masterController;
	public float radius = 2;
	public float eggChance = 0.5f;
	public int maxEggsPerStone = 4;
	public float buffChance = 0.1f;
	public int maxBuffsPerStone = 1;
	public float enemyChance = 0.2f;
	public int maxEnemiesPerStone = 4;
    public int maxDetailsPerStone = 5;

    public void PickupSpawn(Transform rock, int zone)
    {
        // The barnacle is skipped if no prefab is set or the MasterController barnacles flag is
        // true.
        if(spawnList.barnacle != null && !masterController.barnacles)

        {
			float randomVal = UnityEngine.Random.value;
			if(randomVal < spawnList.barnacleSpawnChance)
                {
					// insideUnitCircle.normalized is a unit direction, so the spot lies on a ring
					// of this radius, not anywhere inside the disc.
					Vector2 coordinates = new Vector2(rock.position.x, rock.position.y) + UnityEngine.Random.insideUnitCircle.normalized * radius;
					bool dontSpawn = Physics2D.OverlapCircle(coordinates, 0.35f, dontSpawnOnThis);
					if(!dontSpawn)
                    {
						GameObject pickup = Instantiate(spawnList.barnacle, coordinates, transform.rotation);
						pickup.transform.parent = rock;
						// A z of -0.1 draws the item just in front of the rock.
						pickup.transform.position = new Vector3(pickup.transform.position.x, pickup.transform.position.y, -.1f);
					}
					
				}

		}
			if (spawnList.score.Count > 0)
        {
          // The upper bound is excluded, so with the default of 4 there are 0 to 4 tries. At
          // eggChance 0.5, that averages one egg.
          int eggsToSpawn = UnityEngine.Random.Range(0, maxEggsPerStone + 1);

            for (int i = 0; i < eggsToSpawn; i++)
            {
                float randomVal = UnityEngine.Random.value;
                if (randomVal < eggChance)
                {
                    Vector2 coordinates = new Vector2(rock.position.x, rock.position.y) + UnityEngine.Random.insideUnitCircle.normalized * radius;
                    bool dontSpawn = Physics2D.OverlapCircle(coordinates, 0.4f, dontSpawnOnThis);
                    if (!dontSpawn)
                    {
                        GameObject pickup = Instantiate(spawnList.score[UnityEngine.Random.Range(0, spawnList.score.Count)], coordinates, transform.rotation);
                        pickup.transform.parent = rock;
                        pickup.transform.position = new Vector3(pickup.transform.position.x, pickup.transform.position.y, -.1f);
                    }
                }
            }
        }

		if (spawnList.buffs.Count > 0)
        {
            int buffsToSpawn = UnityEngine.Random.Range(0, maxBuffsPerStone + 1);
            for (int j = 0; j < buffsToSpawn; j++)
            {
                float randomVal = UnityEngine.Random.value;
                if (randomVal < buffChance)
                {
                    // Buffs use a fixed 3-unit ring and a wider 0.8 clearance, and are tilted up
                    // to 60 degrees either way.
                    Vector2 coordinates = new Vector2(rock.position.x, rock.position.y) + UnityEngine.Random.insideUnitCircle.normalized * 3;
                    bool dontSpawn = Physics2D.OverlapCircle(coordinates, .8f, dontSpawnOnThis);
                    if (!dontSpawn)
                    {
                        GameObject pickup = Instantiate(spawnList.buffs[UnityEngine.Random.Range(0, spawnList.buffs.Count)], coordinates, transform.rotation);
                        pickup.transform.parent = rock;
                        pickup.transform.position = new Vector3(pickup.transform.position.x, pickup.transform.position.y, -.1f);
                        pickup.transform.Rotate(0, 0, UnityEngine.Random.Range(-60f, 60f));
                    }
                }
            }
        }

        if(spawnList.enemiesSmall.Count > 0)
        {
            // Enemies follow the egg pattern: with the defaults, 0 to 4 tries at 0.2 each.
            int enemiesToSpawn = UnityEngine.Random.Range(0, maxEnemiesPerStone + 1);
            for (int l = 0; l < enemiesToSpawn; l++)
            {
                float randomVal = UnityEngine.Random.value;
                if (randomVal < enemyChance)
                {
                    Vector2 coordinates = new Vector2(rock.position.x, rock.position.y) + UnityEngine.Random.insideUnitCircle.normalized * radius;
                    bool dontSpawn = Physics2D.OverlapCircle(coordinates, 0.4f, dontSpawnOnThis);
                    if (!dontSpawn)
                    {
                        GameObject enemy = Instantiate(spawnList.enemiesSmall[UnityEngine.Random.Range(0, spawnList.enemiesSmall.Count)], coordinates, transform.rotation);
                        enemy.transform.parent = rock;
                        enemy.transform.position = new Vector3(enemy.transform.position.x, enemy.transform.position.y, -.1f);
                    }
                }
            }
        }

        // Details always get at least one try: 1 to maxDetailsPerStone, which is 1 to 5 by
        // default.
        int detailsToSpawn = UnityEngine.Random.Range(1, maxDetailsPerStone + 1);
        for (int k = 0; k < detailsToSpawn; k++)
        {
            Vector2 coordinates = new Vector2(rock.position.x, rock.position.y) + UnityEngine.Random.insideUnitCircle.normalized * radius;
            float randomX = UnityEngine.Random.Range(-0.3f, 0.3f);
            float randomY = UnityEngine.Random.Range(-0.3f, 0.3f);
            // Jitter of up to 0.3 on each axis moves details off the exact ring.
            coordinates = new Vector2(coordinates.x + randomX, coordinates.y + randomY);
            bool dontSpawn = Physics2D.OverlapCircle(coordinates, 0.35f, dontSpawnOnThis);
            if (!dontSpawn)
            {
                // zone is used only here, to choose from that zone's detail list.
                GameObject detail = Instantiate(spawnList.RandomDetail(zone), coordinates, transform.rotation);
                detail.transform.Rotate(0, 0, UnityEngine.Random.Range(0f, 360f));
                detail.transform.localScale = Vector3.one * UnityEngine.Random.Range(0.4f, 0.8f);
                detail.transform.parent = rock;
            }
        }
    }
}

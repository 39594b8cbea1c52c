/*
 * Streams obstacles around the player on a fixed grid of slots. Start creates 36 empty slot
 * objects. About every 0.1 seconds, each slot is checked against its distance to the player: near
 * slots get an obstacle, nearer ones get that obstacle decorated through Pickups, and far ones
 * lose it. Each time the object is enabled, its height is compared with the ScoreKeeper thresholds
 * to set the ground texture and the zone index used to choose obstacles and details.
 */
using UnityEngine;

public class EnvironmentSpawner : MonoBehaviour
{
    public float spawnDistance = 15;
    public float detailSpawnDistance = 10;
    public float destroyDistance = 20;

    public GameObject player;

    public SpawnLists spawnList;
    public Transform spawnPositionsParent;
    public Pickups pickups;
    public ScoreKeeper scoreKeeper;
    public MeshRenderer ground;
    public Material[] groundTextures;
    public Material[] transitionTexture;

    public float xOffset = 1.5f;
    public float yOffset = 1f;

    float xObstacleDistance = 10;
    float yObstacleDistance = 5;

    float timeLeft = .1f;

    GameObject obstacle;
    GameObject spawnPos;
    Vector3 startPosition;
    float localX0;
    float localY0;
    int zone;



    void Start()
    {
        startPosition = transform.position;
        // The grid origin sits half the grid span back from this object: 10*3/2 = 15 on x and
        // 5*6/2 = 15 on y, so the grid is centred on it.
        localX0 = transform.position.x - xObstacleDistance * 3 / 2;
        localY0 = transform.position.y - yObstacleDistance * 6 / 2;
        SpawnSpawnPositions();
    }

    void FixedUpdate()
    {
        timeLeft -= Time.deltaTime;

        // In FixedUpdate, Time.deltaTime returns the fixed step, so this limits the scan to about
        // ten times a second.
        if (timeLeft < 0)
        {
            timeLeft = 0.1f;
            ControlEnvironment();
        }
    }

    void OnEnable()
    {
        SetGroundTexture();
    }

    void SetGroundTexture()
    {
        for (int i = 0; i < scoreKeeper.zoneTresholdPosition.Length; i++)
        {
            // A zero after the first entry marks the end of the thresholds in use.
            if (scoreKeeper.zoneTresholdPosition[i] == 0 && i > 0)
            {
                break;
            }

            if (transform.position.y > scoreKeeper.zoneTresholdPosition[i])
            {
                // The band runs from threshold i up to the next one, and has no upper limit when
                // the next is zero or i is the last. For thresholds [0, 100, 0] at y 50: i 0
                // matches, giving texture 0 and zone 0, then i 2 ends the loop.
                if (scoreKeeper.zoneTresholdPosition.Length > i + 1 && (transform.position.y < scoreKeeper.zoneTresholdPosition[i + 1] || scoreKeeper.zoneTresholdPosition[i + 1] == 0) || scoreKeeper.zoneTresholdPosition.Length == i + 1)
                {
                    ground.material = groundTextures[i];
                    zone = i;
                }
            }
            // A height exactly on a threshold uses that index's transition texture instead.
            if (transform.position.y == scoreKeeper.zoneTresholdPosition[i])
            {
                if (scoreKeeper.zoneTresholdPosition[i] != 0 || i == 0)
                {
                    ground.material = transitionTexture[i];
                    zone = i;
                }
            }
        }
    }

    public void Reset()
    {
        transform.position = startPosition;
        DestroySpawnPositionsChildren();
        // zone is not changed here; it is only set when SetGroundTexture runs on enable.
        ground.material = groundTextures[0];
    }

    void SpawnSpawnPositions()
    {
        for (int x = 0; x < 3; x++)
        {
            for (int y = 0; y < 6; y++)
            {
                spawnPos = new GameObject("spawnPos");
                // Each 10 by 5 cell holds two slots, at offsets (2.5, 1.25) and (7.5, 3.75), so
                // they are staggered. 3 x 6 cells give 36 slots.
                spawnPos.transform.position = new Vector2(localX0 + 2.5f + x * xObstacleDistance, localY0 + 1.25f + y * yObstacleDistance);
                spawnPos.transform.parent = spawnPositionsParent;

                spawnPos = new GameObject("spawnPos");
                spawnPos.transform.position = new Vector2(localX0 + 7.5f + x * xObstacleDistance, localY0 + 3.75f + y * yObstacleDistance);
                spawnPos.transform.parent = spawnPositionsParent;

            }
        }
    }

    void ControlEnvironment()
    {
        foreach (Transform spawnPosition in spawnPositionsParent)
        {
            float dist = Vector2.Distance(player.transform.position, spawnPosition.position);

            SpawnObstacles(spawnPosition, dist);
            SpawnDetails(spawnPosition, dist);
            DestroyObstacles(spawnPosition, dist);
        }
    }

    void SpawnObstacles(Transform spawnPosition, float dist)
    {
        // Slots within 5 units of the world origin never get an obstacle.
        if (dist < spawnDistance && spawnPosition.childCount == 0 && Vector2.Distance(spawnPosition.position, new Vector2(0, 0)) > 5)
        {
            obstacle = Instantiate(spawnList.RandomObstacle(zone));
            // Parenting the obstacle makes the slot's childCount work as its occupied flag for all
            // three checks.
            obstacle.transform.parent = spawnPosition;
            SetObstacleTransform(spawnPosition);
        }
    }

    void SetObstacleTransform(Transform spawnPosition)
    {
        float randomX = Random.Range(-xOffset, xOffset);
        float randomY = Random.Range(-yOffset, yOffset);
        obstacle.transform.position = new Vector2(spawnPosition.position.x + randomX, spawnPosition.position.y + randomY);
        obstacle.transform.localScale = Vector3.one * Random.Range(1f, 1.5f);
        if (obstacle.tag == "OctoCheck")
        {
            obstacle.transform.Rotate(0, 0, Random.Range(-75f, 75f));
        }
        else
        {
            obstacle.transform.Rotate(0, 0, Random.Range(0f, 360f));
        }

    }

    void SpawnDetails(Transform spawnPosition, float dist)
    {
        // detailSpawnDistance is smaller than spawnDistance, so decoration follows placement. The
        // Tagged tag, which overwrites the obstacle's own tag, makes sure each obstacle is
        // decorated only once.
        if (dist < detailSpawnDistance && spawnPosition.childCount > 0 && spawnPosition.GetChild(0).tag != "Tagged")
        {
            pickups.PickupSpawn(spawnPosition.GetChild(0).transform, zone);
            spawnPosition.GetChild(0).tag = "Tagged";
        }
    }

    void DestroyObstacles(Transform spawnPosition, float dist)
    {
        // Pickups and details are parented to the obstacle, so they are destroyed with it.
        if (dist > destroyDistance && spawnPosition.childCount > 0)
        {
            Destroy(spawnPosition.GetChild(0).gameObject);
        }
    }

    void DestroySpawnPositionsChildren()
    {
        foreach (Transform spawnPosition in spawnPositionsParent)
        {
            if (spawnPosition.childCount > 0)
            {
                Destroy(spawnPosition.GetChild(0).gameObject);
            }
        }
    }
}

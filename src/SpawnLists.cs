/*
 * Holds the per-zone spawn tables and picks from them. CalculateSpawnWeights, run from OnValidate
 * in the editor, gives each obstacle a half-open range of integers. RandomObstacle then draws a
 * number and returns the obstacle whose range holds it. Details are picked uniformly per zone, and
 * Reset restores the starting barnacle chance.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SpawnLists : MonoBehaviour
{
    public List<Zone> zones = new List<Zone>();
    public List<GameObject> score;
    public List<GameObject> buffs;
    public List<ZoneDetails> zoneDet = new List<ZoneDetails>();
    public List<GameObject> details;
    public List<GameObject> enemiesSmall;
    public GameObject barnacle;
    public ScoreKeeper scoreKeeper;


    [Range(0, 1)]
    public float barnacleSpawnChance = 0.05f;

    public float lerpTimer = 5f;

   float startingOctopusChanceToSpawn;
    float startingUrchinRockChanceToSpawn;
    float startingUrchinStayChance;
   float startingBarnacleChanceToSpawn;

    void Start()
    {
        // Stored at Start so Reset can restore it.
        startingBarnacleChanceToSpawn = barnacleSpawnChance;
    }

    public void Reset()
    {
        barnacleSpawnChance = startingBarnacleChanceToSpawn;
    }
    void OnValidate()
    {
        CalculateSpawnWeights();
        ValidateDetails();
    }

    public void CalculateSpawnWeights()
    {
        if (zones != null && zones.Count > 0)
        {
            foreach (Zone zone in zones)
            {
                // For example, weights 3, 1 and 6 give ranges [0,3), [3,4) and [4,10), a total of
                // 10, and percents of 30, 10 and 60.
                int rangeVal = 0;
                foreach (Obstacles obstacle in zone.obstacles)
                {
                    obstacle.rangeFrom = rangeVal;
                    rangeVal += obstacle.dropWeight;
                    obstacle.rangeTo = rangeVal;
                    // Set inside the loop, so a zone with no obstacles keeps its previous total.
                    zone.totalWeight = rangeVal;
                }
            }



            foreach (Zone zone in zones)
            {
                foreach (Obstacles obstacle in zone.obstacles)
                {
                    obstacle.dropPercent = ((float)obstacle.dropWeight / zone.totalWeight) * 100;
                    // The label is the object's ToString text up to its first space.
                    obstacle.name = obstacle.obstacle.ToString();
                    int obstacleNameEnd = obstacle.name.IndexOf(' ');
                    obstacle.name = obstacleNameEnd < 0 ? obstacle.name : obstacle.name.Substring(0, obstacleNameEnd);
                }


            }
        }

    }

    public GameObject RandomObstacle(int n)
    {
        // The upper bound is excluded, which matches the half-open ranges. An obstacle with weight
        // 0 has an empty range and is never returned.
        int randomVal = UnityEngine.Random.Range(0, zones[n].totalWeight);
        foreach (Obstacles obstacle in zones[n].obstacles)
        {
            if (randomVal >= obstacle.rangeFrom && randomVal < obstacle.rangeTo)
            {
                return obstacle.obstacle;
            }
        }
        // Reached when no range holds the drawn value, for example when the total is zero; a new
        // empty GameObject is returned instead of null.
        return new GameObject("nan");
    }

    public void ValidateDetails()
    {
        if (zoneDet != null && zoneDet.Count > 0)
        {
            foreach (ZoneDetails zone in zoneDet)
            {
                foreach (Details detail in zone.details)
                {
                    detail.name = detail.detail.ToString();
                    int detailNameEnd = detail.name.IndexOf(' ');
                    detail.name = detailNameEnd < 0 ? detail.name : detail.name.Substring(0, detailNameEnd);
                }
            }
        }
    }

    public GameObject RandomDetail(int n)
    {
        // A uniform pick. n must be a valid index into zoneDet, and that zone's details array must
        // not be empty.
        int randomVal = UnityEngine.Random.Range(0, zoneDet[n].details.Length);
        return zoneDet[n].details[randomVal].detail;
    }

    [System.Serializable]
    public class Zone
    {
        public string zoneName;
        public int totalWeight;
        public Obstacles[] obstacles;
   
    }

    [Serializable]
    public class Obstacles
    {
        [HideInInspector]
        public string name;
        [HideInInspector]
        public int rangeFrom;
        [HideInInspector]
        public int rangeTo;
        public GameObject obstacle;
        public int dropWeight;
        public float dropPercent;
    }

    [System.Serializable]
    public class ZoneDetails
    {
        public string zoneName;
        public Details[] details;

    }

    [Serializable]
    public class Details
    {
        [HideInInspector]
        public string name;
        public GameObject detail;
    }

}

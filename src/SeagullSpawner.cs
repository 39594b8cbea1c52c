/*
 * Places seagull warning indicators over random child areas. After a six-second grace period,
 * every delay seconds each child area rolls chanceToSpawnSeagull. A winning area takes the first
 * inactive indicator from the pool, which is moved there and activated.
 */
using System.Collections.Generic;
using UnityEngine;

public class SeagullSpawner : MonoBehaviour
{
    public float delay = 1f;
    public float chanceToSpawnSeagull = 0.05f;
    public ScoreKeeper scoreKeeper;
    public List<GameObject> indicators;
    float startChanceToSpawnSeagull;

    float timer;
    float startTime;


    void Start()
    {
        startChanceToSpawnSeagull = chanceToSpawnSeagull;
        startTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time - startTime > 6)
        {
            Spawn();
            // The chance steps up with eggs: 0.1 above 200 and 0.15 above 400. Nothing here ever
            // lowers it; Reset brings back the starting chance.
            if (scoreKeeper.eggs > 200 && scoreKeeper.eggs <= 400)
            {
                chanceToSpawnSeagull = 0.1f;
            }
            if (scoreKeeper.eggs > 400)
            {
                chanceToSpawnSeagull = 0.15f;
            }
        }


    }

    void Spawn()
    {
        // After the grace period, Update calls this every frame, so deltaTime adds up into a tick
        // about once per delay.
        timer += Time.deltaTime;
        if (timer > delay)
        {
            timer = 0f;
            foreach (Transform area in transform)
            {
                float randomVal = UnityEngine.Random.value;
                if (randomVal < chanceToSpawnSeagull)
                {
                    GameObject indicator = null;
                    foreach (GameObject i in indicators)
                    {
                        if (!i.activeSelf)
                        {
                            indicator = i;
                            break;
                        }
                    }

                    // If every indicator is active, the area is skipped for this tick.
                    if (indicator == null)
                    {
                        continue;
                    }

                    indicator.transform.position = area.position;
                    indicator.transform.position = new Vector3(indicator.transform.position.x, indicator.transform.position.y, -.1f);
                    indicator.SetActive(true);

                }
            }
        }
    }

    public void Reset()
    {
        timer = 0f;
        chanceToSpawnSeagull = startChanceToSpawnSeagull;
        // Calling Start again records a new startTime, so the six-second grace period applies
        // after every reset.
        Start();
        ResetIndicators();
    }

    public void ResetIndicators()
    {
        foreach (GameObject indicator in indicators)
        {
            indicator.GetComponent<FlyoverIndicator>().Reset();
        }
    }
}

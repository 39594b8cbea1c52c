/*
 * Shows a burst of three ink splats of one random colour on this UI object. The splats appear 0.2
 * seconds apart, drift down through Splatter, and are removed together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InkSpawner : MonoBehaviour
{
    public GameObject splat;
    public float splatDelay = 0.2f;

    public void SpawnInk(bool glass)
    {
        StartCoroutine(SpawnIndividual(3, glass));
    }

    IEnumerator SpawnIndividual(int splatCount, bool glass)
    {
        Color32 splatColor = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
        for (int i = 0; i < splatCount; i++)
        {
            GameObject s = Instantiate(splat, gameObject.transform);
            s.GetComponent<RectTransform>().localPosition = new Vector2(Random.Range(-700, 700), Random.Range(-300, 300));
            s.GetComponent<Splatter>().splatColor = splatColor;
            if (glass)
            {
                s.GetComponent<Splatter>().splatColor.a = 50;
            }
            // The lifetime is shortened to make up for the staggered start: splats made at 0, 0.2
            // and 0.4 seconds live for 2, 1.8 and 1.6 seconds, so all disappear at about 2
            // seconds.
            Destroy(s, 2 - i * splatDelay);
            yield return new WaitForSeconds(splatDelay);
        }
    }

    public void Reset()
    {
        foreach (Transform child in transform)
        {
            // Only instantiated splats, whose names end in (Clone), are removed.
            if (child.name == "InkSplat(Clone)")
            {
                Destroy(child.gameObject);
            }
        }
    }
}

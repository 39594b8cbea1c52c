/*
 * Opens a chest once when the player touches it and hands out one random pickup. Touching the
 * trigger plays the open animation and starts a coroutine that spawns a pickup, plays that
 * pickup's animation, passes the buff to the player's CrabBehaviour according to the pickup's tag,
 * and removes the chest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChestBehaviour : MonoBehaviour
{

    public Animator animator;
    public List<GameObject> pickups;
    public GameObject glasses;
    public Progression progression;

    bool open = false;

    void Awake()
    {
        progression = FindObjectOfType<Progression>();
        animator = transform.GetChild(0).GetComponent<Animator>();
        // Glasses are added as a possible drop only if this flag is set when the chest wakes.
        if(progression.octoTrigger)
        {
            pickups.Add(glasses);
        }
    }

    void OnBecameVisible()
    {
        animator.Play("Idle");
    }

    void OnBecameInvisible()
    {
        animator.StopPlayback();
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player" && !open)
        {
            animator.Play("Open");
            StartCoroutine(Booty(col));
            // Later contacts are ignored, so each chest gives at most one pickup.
            open = true;
        }
    }

    IEnumerator Booty(Collider2D col)
    {
        yield return new WaitForSeconds(0.3f);
        CrabBehaviour crab = col.GetComponent<CrabBehaviour>();
        // The int overload of Random.Range excludes its upper bound, so every list entry can be
        // chosen. The pickup is a child of the chest, one unit nearer the camera on z.
        GameObject pickup = Instantiate(pickups[Random.Range(0, pickups.Count)], transform.position + new Vector3(0, 0, -1), Quaternion.identity, gameObject.transform);
        if (pickup.tag == "SpeedBuff")
        {
            pickup.transform.GetChild(0).GetComponent<Animator>().Play("Speed");
            crab.BuffPickup(BuffPickupType.Speed);
        }
        else if (pickup.tag == "GooglesBuff")
        {
            pickup.transform.GetChild(0).GetChild(0).GetComponent<Animator>().Play("Googles");
            crab.BuffPickup(BuffPickupType.Googles);
        }
        else if (pickup.tag == "KnifeBuff")
        {
            pickup.transform.GetChild(0).GetChild(0).GetComponent<Animator>().Play("Knife");
            crab.BuffPickup(BuffPickupType.Knife);
        }
        // The pickup is parented to the chest, so it is destroyed along with it.
        Destroy(gameObject, 2);
    }
}

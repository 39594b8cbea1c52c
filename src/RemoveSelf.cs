/*
 * Each frame, hides this object once it is more than 15 units below the wave or farther than
 * deactivateDistance from the player. After that, Update stops running.
 */
using UnityEngine;

public class RemoveSelf : MonoBehaviour
{
    public GameObject wave;
    public GameObject player;
    public float deactivateDistance = 15;
    public float dist;

    void Update()
    {
        if (transform.position.y + 15 < wave.transform.position.y)
        {
            gameObject.SetActive(false);
        }
        dist = Vector2.Distance(player.transform.position, transform.position);
        if (dist > deactivateDistance)
        {
            gameObject.SetActive(false);
        }
    }
}

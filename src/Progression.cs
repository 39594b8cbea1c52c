using UnityEngine;

public class Progression : MonoBehaviour
{
    // Once set, chests made after it hold the glasses too.
    public bool octoTrigger;
}

/*
 * On a 3D trigger entry from an object on layer 13, destroys that object's collider component.
 */
using UnityEngine;

public class RockClearPosition : MonoBehaviour
{
    private void OnTriggerEnter(Collider coll)
    {
        if(coll.gameObject.layer == 13)
        {
            Destroy(coll);
        }
    }
}

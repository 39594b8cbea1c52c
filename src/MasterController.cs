using UnityEngine;

public class MasterController : MonoBehaviour
{
    // While set, no barnacles are spawned on the rocks.
    public bool barnacles;
}

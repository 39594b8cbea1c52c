using UnityEngine;

public class FlyoverIndicator : MonoBehaviour
{
    /// <summary>
    /// Switched off, the indicator is free again in SeagullSpawner's pool.
    /// </summary>
    public void Reset()
    {
        gameObject.SetActive(false);
    }
}

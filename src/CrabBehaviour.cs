using UnityEngine;

/// <summary>
/// The player's crab. Keeps each buff it has picked up, for the rest of the game to read.
/// </summary>
public class CrabBehaviour : MonoBehaviour
{
    public bool speedBuff;
    public bool googlesBuff;
    public bool knifeBuff;

    public void BuffPickup(BuffPickupType type)
    {
        if (type == BuffPickupType.Speed)
        {
            speedBuff = true;
        }
        else if (type == BuffPickupType.Googles)
        {
            googlesBuff = true;
        }
        else if (type == BuffPickupType.Knife)
        {
            knifeBuff = true;
        }
    }
}

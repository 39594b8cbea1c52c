/// <summary>
/// Lists the three buffs, one for each of CrabBehaviour's buff flags that BuffPickup sets.
/// </summary>
public enum BuffPickupType
{
    Speed,
    Googles,
    Knife
}

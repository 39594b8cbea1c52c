using UnityEngine;

public class ScoreKeeper : MonoBehaviour
{
    /// <summary>
    /// The y positions where each zone starts; a zero after index 0 ends the used thresholds.
    /// </summary>
    public float[] zoneTresholdPosition;
    public int eggs;
}

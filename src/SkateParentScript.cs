using UnityEngine;

/// <summary>
/// Holds the S-K-A-T-E spots of a map in the order they are played.
/// </summary>
[System.Serializable]
public class SkateParentScript : MonoBehaviour
{
    public Transform[] SkateSpots;
}

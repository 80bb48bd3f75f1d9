using UnityEngine;

/// <summary>
/// The tricks to land at one S-K-A-T-E spot. Each trick has three parts, one line each; the
/// second and third may be empty.
/// </summary>
[System.Serializable]
public class SKATEScript : MonoBehaviour
{
    public string[][] AllTricks;
}

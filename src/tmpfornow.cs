using UnityEngine;

/// <summary>
/// One clothing category of the menu: its name and its items, of which one is worn.
/// </summary>
[System.Serializable]
public class tmpfornow
{
    public string name;
    public Transform[] Custom;
}

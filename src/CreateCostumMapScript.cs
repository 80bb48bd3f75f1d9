using System.Collections;
using UnityEngine;

/// <summary>
/// The custom map: an editor on the menu camera, and the map it builds in the custom map scene.
/// The layout is a square grid of cells kept in PlayerPrefs as one digit a cell: 0 for nothing
/// and n for Pieces[n - 1].
/// </summary>
[System.Serializable]
public class CreateCostumMapScript : MonoBehaviour
{
    public GameObject[] Pieces;
    public int GridSize = 4;
    public float CellSize = 12f;
    private int[] Cells;

    public virtual void LoadLayout()
    {
        Cells = new int[GridSize * GridSize];
        string saved = PlayerPrefs.GetString("CustomMap");
        for (int i = 0; i < Cells.Length && i < saved.Length; i++)
        {
            Cells[i] = int.Parse(saved.Substring(i, 1));
            // A piece that is no longer handed in leaves its cell empty.
            if (Cells[i] > Pieces.Length)
                Cells[i] = 0;
        }
    }

    public virtual void SaveLayout()
    {
        string ToSave = string.Empty;
        for (int i = 0; i < Cells.Length; i++)
            ToSave += Cells[i].ToString();
        PlayerPrefs.SetString("CustomMap", ToSave);
    }

    /// <summary>
    /// The editor, shown while this is enabled in place of the menu. A tap on a cell steps it to
    /// the next piece, and after the last piece back to nothing.
    /// </summary>
    public virtual void OnGUI()
    {
        if (Cells == null)
            LoadLayout();
        MenuScript menu = (MenuScript)GetComponent(typeof(MenuScript));
        GUI.Label(new Rect(Screen.width * 0.05f, Screen.height * 0.02f, Screen.width * 0.6f, Screen.height * 0.1f), "Custom Map: tap a cell to change its piece");
        float cell = Screen.height * 0.2f;
        for (int i = 0; i < Cells.Length; i++)
        {
            Rect cellRect = new Rect(Screen.width * 0.05f + cell * (i % GridSize), Screen.height * 0.12f + cell * (i / GridSize), cell, cell);
            string piece = "-";
            if (Cells[i] > 0)
                piece = Pieces[Cells[i] - 1].name;
            if (GUI.Button(cellRect, (i + 1) + ": " + piece))
                Cells[i] = (Cells[i] + 1) % (Pieces.Length + 1);
        }
        if (GUI.Button(new Rect(Screen.width * 0.7f, Screen.height * 0.7f, Screen.width * 0.2f, Screen.height * 0.1f), "Play"))
        {
            SaveLayout();
            menu.LoadMap(7);
        }
        if (GUI.Button(new Rect(Screen.width * 0.7f, Screen.height * 0.85f, Screen.width * 0.2f, Screen.height * 0.1f), "Back"))
        {
            // Unsaved changes are dropped; the next opening reads the saved layout.
            Cells = null;
            enabled = false;
            menu.enabled = true;
            // ChangeToCustom moved the model 50 units down, out of view.
            Transform Model = menu.AllCustomizations[0].Custom[0].root;
            Vector3 ModelPos = Model.position;
            ModelPos.y += 50;
            Model.position = ModelPos;
        }
    }

    /// <summary>
    /// Builds the saved layout, each piece at its cell counted from this object along x and z.
    /// </summary>
    public virtual IEnumerator Playable()
    {
        LoadLayout();
        for (int i = 0; i < Cells.Length; i++)
        {
            if (Cells[i] == 0)
                continue;
            Vector3 pos = transform.position + new Vector3((i % GridSize) * CellSize, 0, (i / GridSize) * CellSize);
            Instantiate(Pieces[Cells[i] - 1], pos, transform.rotation);
        }
        yield break;
    }
}

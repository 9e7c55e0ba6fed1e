/*
 * Serializable store of game and editor terrain grids plus a list of included GUID strings.
 * Lookups return the first grid whose GUIDstring matches. The _Editor methods append entries and
 * create each list on first use.
 */
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class TerrainGridCollection
{
    public List<GameTerrainGrid> GameGrids;
    public List<EditorTerrainGrid> EditorGrids;
    public List<string> IncludedGUIDs;

    public GameTerrainGrid GetGameGridByGUID(string guid)
    {
        // Lookups do not create lists, so they need the list to exist. Find returns the type's
        // default when nothing matches.
        return GameGrids.Find(a => a.GUIDstring == guid);

    }
    public EditorTerrainGrid GetEditorGridByGUID(string guid)
    {
        return EditorGrids.Find(a => a.GUIDstring == guid);
    }

    public bool GuidExist(string guid)
    {
        // Unlike the add methods, this needs IncludedGUIDs to be initialised.
        return IncludedGUIDs.Contains(guid);
    }

    public void _EditorAddGUID(string guid)
    {
        if (IncludedGUIDs == null)
            IncludedGUIDs = new List<string>();

        // Duplicates are not checked, so the same GUID can be added twice.
        IncludedGUIDs.Add(guid);
    }

    public void _EditorAddGameGrid(GameTerrainGrid newGrid)
    {
        if (GameGrids == null)
            GameGrids = new List<GameTerrainGrid>();

        GameGrids.Add(newGrid);
    }

    public void _EditorAddEditorGrid(EditorTerrainGrid newGrid)
    {
        if (EditorGrids == null)
            EditorGrids = new List<EditorTerrainGrid>();

        EditorGrids.Add(newGrid);
    }
}

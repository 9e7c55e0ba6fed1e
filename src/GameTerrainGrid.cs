/*
 * Runtime grid that keeps only the positions of free cells from an editor grid and picks random
 * spawn positions among them.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GameTerrainGrid
{
    private const float _offsetMod = 2f;

    public string GUIDstring;
    public LightCell[] Grid;

    public int CellRect = 4;
    public void SetRect(int rect) { CellRect = rect; }

    public void SetGrid(EditorTerrainGrid.Cell[,] editorGrid)
    {
        List<EditorTerrainGrid.Cell> tempList = new List<EditorTerrainGrid.Cell>();
        for (int i = 0; i < editorGrid.GetLength(0); i++)
        {
            for (int j = 0; j < editorGrid.GetLength(1); j++)
            {
                EditorTerrainGrid.Cell cell =  editorGrid[i, j];
                if(cell.isFree)
                    tempList.Add(cell);
            }
        }

        // Occupied cells are dropped, so Grid holds just the free positions in row-major order.
        Grid = new LightCell[tempList.Count];

        for (int i = 0; i < Grid.Length; i++)
            Grid[i] = new LightCell(tempList[i].pos);
    }

    public void SetGUID(string newGuid)
    {
        GUIDstring = newGuid;
    }

    public Vector3 GetRandomCell()
    {
        // The integer Range excludes its maximum, so the index stays within Grid.
        int indx = UnityEngine.Random.Range(0, Grid.Length);
        return Grid[indx].cellPos;
    }

    public Vector3 GetRandomPositionOffset()
    {
        // Each of x and z is a float in [-CellRect, CellRect] halved; with CellRect 4 that lies
        // between -2 and 2.
        return new Vector3(UnityEngine.Random.Range(-(float)CellRect,(float)CellRect)/ _offsetMod,0, UnityEngine.Random.Range(-(float)CellRect, (float)CellRect)/_offsetMod);
    }

    [System.Serializable]
    public struct LightCell
    {
        public Vector3 cellPos;

        public LightCell(Vector3 pos)
        {
            cellPos = pos;
        }
    }
}

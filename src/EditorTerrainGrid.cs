/*
 * Editor-side grid of cells covering a fixed 90 by 30 terrain, tagged with a GUID string and
 * serialisable to XML. XmlSerializer cannot handle the two-dimensional FullGrid, so that field is
 * ignored. The grid is exposed instead through xmlGrid, which copies it to and from a jagged
 * array.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[Serializable]
public class EditorTerrainGrid
{

    #region Constants

    private const int _terrainLength = 90;
    private const int _terrainWidth = 30;

    #endregion

    #region Public Fields

    public string GUIDstring;
    [XmlIgnore]
    public Cell[,] FullGrid;
    /// <summary>
    /// Cell size in terrain units; the grid dimensions are derived from it.
    /// </summary>
    public int CellRect = 4;
    #endregion

    #region Ctor
    public EditorTerrainGrid()
    {
        
    }
    #endregion

    #region Public Methods

    public int CellOffset()
    { 
        // Half a cell, for example 2 for the default CellRect of 4.
        return CellRect / 2;
    }

    [XmlElement("Grid")]
    public Cell[][] xmlGrid
    {
        get
        {
            Cell[][] res = new Cell[FullGrid.GetLength(0)][];
            for (int i = 0; i < FullGrid.GetLength(0); i++)
            {
                Cell[] temp = new Cell[FullGrid.GetLength(1)];
                for (int j = 0; j < FullGrid.GetLength(1); j++)
                {
                    temp[j] = FullGrid[i, j];
                }
                res[i] = temp;
            }
            return res;
        }
        set
        {
            // The column count is taken from the first row, so at least one row must exist and
            // every row is expected to have the same length.
            Cell[][] res = value;
            FullGrid = new Cell[res.GetLength(0), res[0].GetLength(0)];
            for (int i = 0; i < res.GetLength(0); i++)
            {
                Cell[] temp = res[i];
                for (int j = 0; j < temp.Length; j++)
                {
                    FullGrid[i, j] = temp[j];
                }
            }
        }
    }

    /// <summary>
    /// Integer division drops partial cells: with CellRect 4 the grid is 22 by 7 (90/4 and 30/4).
    /// </summary>
    public int GridLength() { return _terrainLength / CellRect; }
    public int GridWidth()  { return _terrainWidth / CellRect; }
    public int GetTerrainLength() { return _terrainLength; }
    public int GetTerrainWidth() { return _terrainWidth; }

    public void SetGUID(string newGuid)
    {
        GUIDstring = newGuid;
    }
    #endregion

    #region Structures

    [Serializable]
    public struct Cell
    {
        public Vector3 pos;
        public bool isFree;
        public Vector3 rect;

        public Cell(Vector3 position, bool free, Vector3 rct)
        {
            pos = position;
            isFree = free;
            rect = rct;
        }

        /// <summary>
        /// Square footprint of side rct with a height of 1.
        /// </summary>
        public Cell(Vector3 position, bool free, float rct)
        {
            pos = position;
            isFree = free;
            rect = new Vector3(rct,1,rct);
        }

        public Cell(Vector3 rct)
        {
            pos = Vector3.zero;
            isFree = true;
            rect = rct;
        }
    }
    #endregion
}

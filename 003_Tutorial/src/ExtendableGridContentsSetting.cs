/*
 * Inspector setting for a grid's size, given as a row length (default 4) and a column height
 * (default 2).
 */
using System;
using UnityEngine;


[Serializable]
public class ExtendableGridContentsSetting 
{
    [SerializeField] private int     rowLength = 4;
    [SerializeField] private int     columnHeight = 2;

    public int MinVisibleCells 
    {
        get
        {
            // With the defaults this is 4 * 2 = 8 cells.
            return rowLength * columnHeight;
        }
    }
    public int ColumnHeight 
    {
        get
        {
            return columnHeight;
        }
    }
    

    public int RowLenght 
    {
        get
        {
            return rowLength;
        }
    }
}

/*
 * Plain data for one falling piece. The constructor picks the layout grid and rotation center from
 * id 0 to 6, and the position and rotation fields are left for the caller to update. Any other id
 * leaves the layout and center null. currentPosition is never set here, so it stays null until
 * assigned.
 */
using UnityEngine;

//TetrisChunk 類別提供每個遊戲片段的佈局和功能的規格。
public class TetrisChunk
{
    public int[] currentPosition; //用來儲存遊戲片段目前的位置。
    /// <summary>
    /// Number of rotations applied so far; starts at 0.
    /// </summary>
    public int currentRotation; //用來表示遊戲片段旋轉的次數。
    /// <summary>
    /// The first value is a column and the second a row. For id 6, 2 can only be a column, since
    /// its layout has a single row, so the center is the middle of its five cells.
    /// </summary>
    public int[] centerPoint;  //用於儲存遊戲片段旋轉的中心點。
    /// <summary>
    /// Indexed [row, column]; id 0 has 2 rows and 3 columns.
    /// </summary>
    public int[,] chunkLayout;  //2D 陣列用於儲存遊戲片段的佈局，1 表示有方塊，0 表示沒有方塊。
    public Color chunkColor; //儲存遊戲片段顏色的變數。
    public bool isRotationCentral; //用來儲存遊戲片段是否以中心旋轉。
    
    //TetrisChunk 是一個建構函數方法，用於計算遊戲區塊 ID 的佈局陣列、顏色和中心點。
    public TetrisChunk(int id, Color color)
    {
        chunkColor = color;
        if (id == 0)
        {
            centerPoint = new int[]
            {
                1, 1
            };
            chunkLayout = new int[,]
            {
                { 0, 1, 0 },  //0 represent for no block
                { 1, 1, 1 } //1 represent for there is block
            };
        }
        else if (id == 1)
        {
            centerPoint = new int[]
            {
                1, 1
            };
            chunkLayout = new int[,]
            {
                { 1, 0, 0 },
                { 1, 1, 1 }
            };
        }
        else if (id == 2)
        {
            centerPoint = new int[]
            {
                1, 1
            };
            chunkLayout = new int[,]
            {
                { 0, 0, 1 },
                { 1, 1, 1 }
            };
        }
        else if (id == 3)
        {
            centerPoint = new int[]
            {
                0, 1
            };
            chunkLayout = new int[,]
            {
                { 1, 1 },
                { 1, 1 }
            };
            // Only id 3, the 2x2 square, sets this; every other id leaves it false.
            isRotationCentral = true;
        }
        else if (id == 4)
        {
            centerPoint = new int[]
            {
                1, 1
            };
            chunkLayout = new int[,]
            {
                { 1, 1, 0 },
                { 0, 1, 1 }
            };
        }
        else if (id == 5)
        {
            centerPoint = new int[]
            {
                1, 1
            };
            chunkLayout = new int[,]
            {
                { 0, 1, 1 },
                { 1, 1, 0 }
            };
        }
        else if (id == 6)
        {
            centerPoint = new int[]
            {
                2, 0
            };
            chunkLayout = new int[,]
            {
                { 1, 1, 1, 1, 1 }
            };
        }
    }
}

/*
 * One grid cell. DisplayBlock shows the block and frame in the chunk's color and records the
 * occupying chunk. EmptyBlock hides them and clears it.
 */
using UnityEngine;
using UnityEngine.UI;

//TetrisBlock 類別定義遊戲場景中的一個格子區塊。它的功能包含顯示或隱藏其中的部分元素。
public class TetrisBlock : MonoBehaviour
{
    [SerializeField]
    private Image bg, block;
    [SerializeField]
    private GameObject frame;

    /// <summary>
    /// Null means the cell is empty.
    /// </summary>
    [HideInInspector]
    public TetrisChunk isOccupied;

    //DisplayBlock 方法呼叫組件以顯示遊戲區塊。
    public void DisplayBlock(TetrisChunk chunk)
    {
        block.gameObject.SetActive(true);
        frame.SetActive(true);
        block.color = chunk.chunkColor;
        isOccupied = chunk;
    }

    //EmptyBlock 方法呼叫組件來隱藏遊戲區塊。
    public void EmptyBlock()
    {
        block.gameObject.SetActive(false);
        frame.SetActive(false);
        isOccupied = null;
    }

    //SetIndicator 方法會根據傳遞的狀態更改遊戲區塊的 Alpha 值。
    public void SetIndicator(bool state)
    {
        Color color = bg.color;
        if (state)
        {
            // The indicator lowers background alpha to 0.9, and turning it off restores 1.
            color.a = 0.9f;
        }
        else
        {
            color.a = 1;
        }
        bg.color = color;
    }
}

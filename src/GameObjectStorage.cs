using UnityEngine;

//GameObjectStorage 類別以陣列儲存一組遊戲物件，供 UI 使用。
public class GameObjectStorage : MonoBehaviour
{
    /// <summary>
    /// Public array filled from the Inspector or by other scripts; order is as assigned.
    /// </summary>
    public GameObject[] storedGameObjects;
}

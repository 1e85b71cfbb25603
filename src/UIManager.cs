using UnityEngine;

//UIManager 類別是 Reference_UIManager 所登錄的 UI 物件。
public class UIManager : MonoBehaviour
{
}

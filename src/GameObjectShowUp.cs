/*
 * Sets content active to isShowingOff at start, then to the opposite after afterSeconds. If
 * content is unset, this object is used and its state is left alone at start.
 */
using UnityEngine;

//GameObjectShowUp 類別負責讓 UI 顯示控制遊戲區塊。過了一段時間之後，該遊戲區塊將顯示到螢幕上。
public class GameObjectShowUp : MonoBehaviour
{
    [SerializeField]
    private GameObject content;
    [SerializeField]
    private float afterSeconds = 2f;
    [SerializeField]
    private bool isShowingOff;

    private void Start()
    {
        if (content != null)
        {
            content.SetActive(isShowingOff);
        }
        else
        {
            content = gameObject;
        }

        Invoke("DisplayContent", afterSeconds);
    }

    void DisplayContent()
    {
        if (content != null)
        {
            content.SetActive(!isShowingOff);
        }
    }
}

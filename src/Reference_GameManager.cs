using UnityEngine;

//新的 GameManager 類別命名為 Reference_GameManager，用於定義 Reference_GameManager 物件。
//如下所示，構造函數將 Reference_GameManager 表示為 GameManager 類別的 Reference 物件。
public class Reference_GameManager : Reference<GameManager>
{
    //構造函數設定此 Reference 物件的名稱。
    private Reference_GameManager()
    {
        referenceName = "GameManager";
    }

    //Reference_GameManager 類別覆寫父類別的 Awake() 方法，取得 GameManager 元件作為 reference。
    protected override void Awake()
    {
        // GetComponent yields null if this object has no GameManager. reference is set before
        // base.Awake is called.
        reference = GetComponent<GameManager>();

        base.Awake();
    }
}

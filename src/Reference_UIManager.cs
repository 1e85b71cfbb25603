using UnityEngine;

//新的 UIManager 類別命名為 Reference_UIManager，並將其用於定義 UIManager 類別的 Reference_UIManager 物件。
//如下所示，構造函數將 Reference_UIManager 表示為 UIManager類別的 Reference 物件。
public class Reference_UIManager : Reference<UIManager>
{
    //新的 UIManager 類別在 reference 物件中會將 UIManager 腳本視為 MonoBehavior 元件。
    private Reference_UIManager()
    {
        referenceName = "Reference";
    }
    //Reference_UIManager 類別覆寫父類別的 Awake() 方法，取得 UIManager 元件作為 reference。
    protected override void Awake()
    {
        // GetComponent yields null if this object has no UIManager. reference is set before
        // base.Awake is called.
        reference = GetComponent<UIManager>();

        base.Awake();
    }
}

using UnityEngine;

//新的 Transform 類別命名為 Reference_Transform，並將其用於用於 Transform 類別的 Reference_Transform 物件。
//如下頁所示，構造函數將 Reference_Transform 表示為 Transform 類別的 Reference 物件。
public class Reference_Transform : Reference<Transform>
{
    //新的 Transform 類別在 Reference 物件中會將 Transform 腳本視為 Transform 元件。
    private Reference_Transform()
    {
        referenceName = "Transform Reference";
    }

    //Reference_Transform 類別覆寫父類別的 Awake() 方法，取得自身的 Transform 元件作為 reference。
    protected override void Awake()
    {
        // Uses this object's own Transform, which every GameObject has, and sets it before
        // base.Awake is called.
        reference = transform;

        base.Awake();
    }
}

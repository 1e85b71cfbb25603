using UnityEngine;

//Reference 類別在 Awake 時將 reference 以 referenceName 登錄到場景的 LocalReference，銷毀時移除。
public class Reference<T> : MonoBehaviour
{
    [SerializeField]
    protected LocalReference localReference;
    //子類別的建構函數設定預設名稱，場景可另行指定。
    [SerializeField]
    protected string referenceName;

    protected T reference;

    protected virtual void Awake()
    {
        localReference.Register(referenceName, reference);
    }

    protected virtual void OnDestroy()
    {
        localReference.Unregister(referenceName);
    }
}

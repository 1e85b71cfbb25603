using System.Collections.Generic;
using UnityEngine;

//新增的 LocalReference 類別將用於管理场景内的 Reference 物件。
//他將 Reference 物件視為 Key-Value Pair，其中 Key 是每個 Reference 物件的名稱， Value 為各個Reference 物件本身。
//每個新場景都會產生一個新實例，因此該 Reference 物件的生命週期將受限於場景。
public class LocalReference : ScriptableObject
{
    /// <summary>
    /// The dictionary is created lazily by CheckStatus, so every public method calls CheckStatus
    /// first.
    /// </summary>
    Dictionary<string, object> refs;

    //新 Reference 物件可用公開方法 Register 提交至 Dictionary 中他們的名稱是作為 Key。
    public void Register(string name, object obj)
    {
        CheckStatus();

        // Registering a name that already exists silently replaces the stored object.
        if (refs.ContainsKey(name))
        {
            refs[name] = obj;
        }
        else
        {
            refs.Add(name, obj);
        }
    }

    //各個 Reference 物件的生命週期受限於特定場景。LocalReference 類別提供的 Unregister 方法可用來移除已存在的reference 和減少 Dictionary 的大小。
    public void Unregister(string name)
    {
        CheckStatus();

        // Unregistering a name that is not present does nothing.
        if (refs.ContainsKey(name))
        {
            refs.Remove(name);
        }
    }

    //GetReference 可根據 name 取得登錄於 Dictionary 中的特定reference。
    //CheckStatus 可確保在 Dictionary 物件在存取前已完成初始化。
    public T GetReference<T>(string name)
    {
        CheckStatus();

        object obj = null;
        if(refs.TryGetValue(name, out obj))
        {
            // The cast throws InvalidCastException if the stored object is not a T. A missing name
            // returns default(T), which is null for reference types.
            return (T)obj;
        }

        return default(T);
    }

    void CheckStatus()
    {
        if(refs == null)
        {
            refs = new Dictionary<string, object>();
        }
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 设计场景弹窗管理: on the design scene's UI root it registers every child UIBase (inactive ones too)
/// and calls Init() on each once, like UIManger does for the home panels.
/// </summary>
public class UIBaseManger : MonoBehaviour
{
    public static UIBaseManger Instance;

    private Dictionary<Type, UIBase> dict = new Dictionary<Type, UIBase>();

    void Awake()
    {
        Instance = this;
        foreach (UIBase window in GetComponentsInChildren<UIBase>(true))
        {
            dict.Add(window.GetType(), window);
            window.Init();
        }
    }

    /// <summary>
    /// 获取对应类型的弹窗
    /// </summary>
    public static T GetWindow<T>() where T : UIBase
    {
        return Instance.dict[typeof(T)] as T;
    }
}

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

    /// <summary>
    /// 打开着的弹出框
    /// </summary>
    private static List<UIBase> pops = new List<UIBase>();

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

    /// <summary>
    /// 记录打开的弹出框
    /// </summary>
    public static void AddPop(UIBase window)
    {
        if (!pops.Contains(window))
        {
            pops.Add(window);
        }
    }

    /// <summary>
    /// 关闭打开着的弹出框
    /// </summary>
    public static void CloseOpenPane()
    {
        foreach (UIBase window in pops)
        {
            if (window != null)
            {
                window.Close();
            }
        }
        pops.Clear();
    }

    /// <summary>
    /// 关闭全部弹窗
    /// </summary>
    public void CloseAll()
    {
        foreach (UIBase window in dict.Values)
        {
            window.Close();
        }
        pops.Clear();
    }

    /// <summary>
    /// 打开设计的主界面: 顶部操作栏和左侧菜单
    /// </summary>
    public void Open()
    {
        GetWindow<TopOpratePanel>().Open(string.Empty);
        GetWindow<LeftMenuManger>().Open(string.Empty);
    }
}

/*
 * Base for every panel UIManger registers: Init runs once from UIManger.Awake, Open and Close only
 * switch the GameObject on and off, and subclasses override them to add setup and reset.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 每个画面的中心类
/// </summary>
public class UIView : MonoBehaviour {

    /// <summary>
    /// 加载方法
    /// 每次加载界面都会调用
    /// </summary>
    protected virtual void Awake()
    {
    }

    /// <summary>
    /// 初始化
    /// 每次加载界面都会调用
    /// </summary>
    protected virtual void Start()
    {
    }

    /// <summary>
    /// 打开面板
    /// </summary>
    public virtual void Open()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 提供初始化面板接口,但只调用一次
    /// </summary>
    public virtual void Init()
    {
    }

    /// <summary>
    /// 关闭面板
    /// </summary>
    public virtual void Close()
    {
        gameObject.SetActive(false);
    }
}

/*
 * Singleton set in Awake that calls Initialize on every UIInterface panel beneath it, inactive
 * ones included, and opens panels by child name.
 */
using UnityEngine;

/// <summary>
/// PC/平板端设计界面的面板: 选择画法、户型查询及其结果。启动时初始化各面板, 原生端按名称打开。
/// </summary>
public class HouseUIManger : MonoBehaviour
{
    public static HouseUIManger Instance;

    public DrawWayPanel DrawWay;
    public HouseTypeSearchPanel HouseTypeSearch;
    public HouseSearchResultPanel HouseSearchResult;
    /// <summary>
    /// 小模型材质面板(设计场景)
    /// </summary>
    public MiniMatPanel MiniMatPanel;

    void Awake()
    {
        Instance = this;
        foreach (UIInterface panel in GetComponentsInChildren<UIInterface>(true))
        {
            panel.Initialize();
        }
        HouseSearchResult.Initialize();
    }

    /// <summary>
    /// 打开名为 panelName 的面板(例如 "DrawWay")
    /// </summary>
    public void Open(string panelName)
    {
        // Transform.Find matches direct children only; an unknown name makes Find return null, and
        // the chained call then throws.
        transform.Find(panelName).GetComponent<UIInterface>().Open();
    }
}

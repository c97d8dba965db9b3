/*
 * Builds a clickable text list from a hidden template button, rebuilding all rows on every
 * AddOptions call and hiding the whole list when there are no names.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 下拉提示列表: 每个选项一行(以选项名命名), 点击选项回调其名称。没有选项时不显示。
/// </summary>
public class DropDownTemplate : MonoBehaviour
{
    /// <summary>
    /// 选项模板, 隐藏; 选项建在它旁边
    /// </summary>
    public Button item;
    private List<GameObject> options = new List<GameObject>();

    private void Awake()
    {
        item.gameObject.SetActive(false);
    }

    /// <summary>
    /// 以 names 替换当前的选项
    /// </summary>
    public void AddOptions(List<string> names, Action<string> callBack)
    {
        foreach (GameObject option in options)
        {
            // DestroyImmediate removes the old rows at once instead of at frame end, so they are
            // never counted alongside the new rows.
            DestroyImmediate(option);
        }
        options.Clear();
        foreach (string name in names)
        {
            Button option = Instantiate(item, item.transform.parent);
            option.name = name;
            option.GetComponentInChildren<Text>(true).text = name;
            // Since C# 5 the foreach variable is fresh per iteration, so each row's lambda reports
            // its own name and not the last one.
            option.onClick.AddListener(() => callBack(name));
            option.gameObject.SetActive(true);
            options.Add(option.gameObject);
        }
        gameObject.SetActive(names.Count > 0);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}

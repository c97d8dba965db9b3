/*
 * Keeps one marker object per close-path suggestion while walls are drawn freely. Create, clear
 * and repaint take the current list of ClosePathDto; the marker is placed at the suggestion point,
 * or at the joinable point when there is no suggestion.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 自由画墙时的闭合建议: 为每条可闭合路径在建议点(无建议点时在可连接点)放一个标记, 清除或按点的新位置重画.
/// </summary>
public class CustomDrawCreateObj : MonoBehaviour
{
    public static CustomDrawCreateObj instance;

    /// <summary>
    /// Keyed by the ClosePathDto objects themselves, so clearing or repainting must be given the
    /// same instances that were used to create the markers.
    /// </summary>
    private Dictionary<ClosePathDto, GameObject> suggestionObjs = new Dictionary<ClosePathDto, GameObject>();

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// 生成建议点标记
    /// </summary>
    public void createSuggestionClisingPoints(List<ClosePathDto> closePaths)
    {
        foreach (ClosePathDto item in closePaths)
        {
            // Null entries and paths that already have a marker are skipped, so calling create
            // again adds no duplicates.
            if (item == null || suggestionObjs.ContainsKey(item))
            {
                continue;
            }
            // The marker is an empty object under the house anchor with unit scale.
            GameObject go = new GameObject("SuggestionPoint");
            go.transform.parent = GlobalObject.houseAnchor.transform;
            go.transform.localScale = Vector3.one;
            suggestionObjs.Add(item, go);
            SetSuggestionPosition(item, go);
        }
    }

    /// <summary>
    /// 清除建议点标记
    /// </summary>
    public void clearSuggestionClosingPoints(List<ClosePathDto> closePaths)
    {
        foreach (ClosePathDto item in closePaths)
        {
            GameObject go;
            // Paths without a marker are ignored.
            if (item != null && suggestionObjs.TryGetValue(item, out go))
            {
                Destroy(go);
                suggestionObjs.Remove(item);
            }
        }
    }

    /// <summary>
    /// 点移动后按当前点和可连接点重算建议点并重画
    /// </summary>
    public void repaintSuggestionClosingPath(List<ClosePathDto> closePaths)
    {
        foreach (ClosePathDto item in closePaths)
        {
            if (item == null || item.curPoint == null || item.closePoint == null)
            {
                continue;
            }
            // The suggestion is a corner lined up with both points. For example, current point
            // (100, 200) and close point (300, 50) with curNum 1 give (300, 200); with any other
            // curNum they give (100, 50).
            if (item.haveSuggestion)
            {
                item.suggestionPoint = item.curNum == 1
                    ? new Vector2((float)item.closePoint.x, (float)item.curPoint.y)
                    : new Vector2((float)item.curPoint.x, (float)item.closePoint.y);
            }
            GameObject go;
            // Only existing markers are moved; repainting never creates one.
            if (suggestionObjs.TryGetValue(item, out go))
            {
                SetSuggestionPosition(item, go);
            }
        }
    }

    private void SetSuggestionPosition(ClosePathDto item, GameObject go)
    {
        Vector2 p = item.suggestionPoint;
        // With no suggestion the marker sits on the joinable point; if that is also null, the
        // stored suggestionPoint is used as it is.
        if (!item.haveSuggestion && item.closePoint != null)
        {
            p = new Vector2((float)item.closePoint.x, (float)item.closePoint.y);
        }
        // Every marker gets the fixed z of -15.
        go.transform.localPosition = new Vector3(p.x, p.y, -15f);
    }
}

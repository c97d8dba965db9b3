/*
 * Turns a RectTransform and its first child into a vertical drag-to-scroll picker. Awake keeps the
 * first child as a hidden template, and Init clones it once per string and parks the list at its
 * first row. Dragging moves the list by the pointer's vertical movement each frame, and releasing
 * snaps it to the nearest row. Value is the selected row index, derived from the list's local y.
 * CallBack gets that row's text after Init, after SetCurrentPos and after each release, and Init
 * must run first because the other calls read the node list it builds.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using UnityEngine.EventSystems;

public class ProvicialSelector : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Action<string> CallBack;
    public int Value { get; private set; }

    /// <summary>
    /// Counts only active children, so the hidden template and any pooled clones left inactive by a
    /// shorter Init add nothing to the height used for the scroll bounds.
    /// </summary>
    public int ChildCount 
    {
        get
        {
            int num = 0;
            if (currentRect != null && currentRect.childCount > 0)
            {
                for (int i = 0; i < currentRect.childCount; i++)
                {
                    if (currentRect.GetChild(i).gameObject.activeSelf)
                    { num += 1; }
                }
            }
            return num;
        }
    }
    float CurrentRectHeight { get { return ChildCount * itemHeight; } }
    public Vector3 CurrentRectLoacalPos
    {
        get { return currentRect != null ? currentRect.transform.localPosition : Vector3.zero; }
        private set
        {
            if (currentRect != null)
            {
                currentRect.transform.localPosition = value;
            }
        }
    }
    /// <summary>
    /// The lowest allowed y is -MinPos, which is row 0, and the highest is MaxPos, which is the
    /// last row; with 5 rows of 30 the height is 150, so y runs from -75 to 45.
    /// </summary>
    float MinPos { get { return CurrentRectHeight / 2; } }
    float MaxPos { get { return MinPos - itemHeight; } }

    bool clickDown = false;
    Vector3 originsMousePos = Vector3.zero;
    float offset;
    [Header("单个item的高度")]
    public float itemHeight = 30;
    RectTransform currentRect;
    List<string> values = new List<string>();
    List<ItemNode> node;              // 数据源存放逻辑
    GameObject prefab;              // 单个预设资源

    /// <summary>
    /// Reads any created node by index, active or not, so an index past the pool fails.
    /// </summary>
    public string this[int index]
    {
        get
        {
            return node[index].text.text;
        }
    }

    private void Awake()
    {
        currentRect = transform.GetComponent<RectTransform>();
        // The template is deactivated so it never shows and never counts as a row.
        prefab = currentRect.GetChild(0).gameObject;
        prefab.SetActive(false);
    }
    public void Init(List<string> temp)
    {
        Value = 0;
        if (Create(temp.Count))
        {
            for (int i = 0; i < temp.Count; i++)
            {
                node[i].item.SetActive(true);
                node[i].text.text = temp[i];
            }
        }
        currentRect.localPosition = new Vector3(currentRect.localPosition.x, -MinPos, 0);
        if (CallBack != null)
        {
            CallBack(node[Value].text.text);
        }
    }


    /// <summary>
    /// 直接将名称传进来
    /// </summary>
    /// <param name="name"></param>
    public void SetCurrentPos(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return;
        }
        // Takes the first active row with matching text; when none matches, Value keeps its
        // previous index and the list still moves to that row.
        for (int i = 0; i < node.Count; i++)
        {
            if (node[i].item.activeSelf && node[i].text.text.Equals(name))
            {
                Value = i;
                break;
            }
        }
        CurrentRectLoacalPos = new Vector3(0, Value * itemHeight - MinPos, 0);
        if (CallBack != null)
        {
            CallBack(node[Value].text.text);
        }
    }

    bool Create(int count)
    {
        if (prefab == null)
        { return false; }
        if (node == null)
        {
            node = new List<ItemNode>();
        }
        // Clones are only ever added, so the pool grows to the largest count seen, and each call
        // hides them all so Init can re-show just the rows it needs.
        for (int i = node.Count; i < count; i++)
        {
            GameObject item = Instantiate(prefab, currentRect);
            item.name = i.ToString();
            ItemNode nd = new ItemNode();
            nd.item = item;
            nd.text = item.GetComponent<Text>();
            node.Add(nd);
        }
        for (int i = 0; i < node.Count; i++)
        {
            node[i].item.SetActive(false);
        }
        return true;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        originsMousePos = Input.mousePosition;
        clickDown = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        clickDown = false;

        //计算当前的值
        Vector3 pos = currentRect.transform.localPosition;
        // Inverts y = Value * itemHeight - MinPos: with MinPos 75 and itemHeight 30, a release at
        // y = -20 gives round(55 / 30) = 2 and snaps to y = -15.
        Value = (int)Mathf.Round((pos.y + MinPos) / itemHeight);
        CurrentRectLoacalPos = new Vector3(0, Value * itemHeight - MinPos, 0);

        if (CallBack != null)
        {
            CallBack(node[Value].text.text);
        }
    }

    private void Update()
    {
        if (clickDown)
        {
            Vector3 m = Input.mousePosition;
            // Works from the change since the last frame and then rebases the origin, so the list
            // follows the pointer step by step.
            offset = m.y - originsMousePos.y;
            originsMousePos = m;

            CurrentRectLoacalPos += new Vector3(0, offset, 0);
            float y = CurrentRectLoacalPos.y;
            // Outside the bounds, the list is pinned to the end the drag was heading for: MaxPos
            // when moving up, -MinPos otherwise.
            if (y > MaxPos || y < -MinPos)
            {
                y = offset > 0 ? MaxPos : -MinPos;
                CurrentRectLoacalPos = new Vector3(0, y, 0);
            }
        }
    }


    public class ItemNode
    {
        public GameObject item;
        public Text text;
    }
}

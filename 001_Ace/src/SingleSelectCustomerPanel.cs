/*
 * Lets the user pick one customer from a server-side list that can be searched and paged.
 * OpenPanel opens the view, asks for page 1 with an empty search and stores the callback. Every
 * reply to personalGetCustomerClients goes to SearchCallBack, which stores the page's items and
 * the page count, fills a fixed pool of ten rows and shows or hides the page buttons. Clicking a
 * row passes that customer to CallBackHandle and closes the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
/// <summary>
/// 单选客户列表panel
/// </summary>
public class SingleSelectCustomerPanel : UIView
{
    public Button closeBtn;
    public InputField searchInput;
    public GameObject customItemPrefab;
    public Transform viewParent;
    public GameObject nextPage;
    public GameObject previousPage;
    /// <summary>
    /// Rows are created once in Init. Each row's GameObject name is its pool index as text, which
    /// ClickBack parses to index Items.
    /// </summary>
    private List<ButtonNode> _buttonPool;
    private int pageIndex = 1;
    private int dataCount;
    private int pageCount { get; set; }
    private List<ClientsResponseData> Items { get; set; }
    /// <summary>
    /// Receives the chosen customer; OpenPanel replaces it on each opening.
    /// </summary>
    public Action<ClientsResponseData> CallBackHandle;
    /// <summary>
    /// Requests the previous page with the current search text, ten rows per page.
    /// </summary>
    private void PreviousPage(GameObject go)
    {
        pageIndex = pageIndex-- >= 1 ? pageIndex : 1;
        PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), searchInput.text,
            SearchCallBack, 10, pageIndex);
    }
    /// <summary>
    /// Moves forward but not past pageCount: with pageCount 3, page 1 becomes 2, while page 3 stays
    /// 3.
    /// </summary>
    private void NextPage(GameObject go)
    {
        pageIndex = pageIndex++ >= pageCount ? pageCount : pageIndex;
        PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), searchInput.text,
            SearchCallBack, 10, pageIndex);
    }
    public override void Init()
    {
        closeBtn.onClick.AddListener(delegate
        {
            Close();
        });
        EventTriggerListener.Get(nextPage).onClick = NextPage;
        EventTriggerListener.Get(previousPage).onClick = PreviousPage;
        // Each keystroke asks for page 1 of that text; the page buttons later request the same
        // text.
        searchInput.onValueChanged.AddListener(delegate (string n)
        {
            pageIndex = 1;
            PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), n, SearchCallBack, 10, 1);
        });
        CreateButtonPool(10);
    }
    private void Initialize()
    {
        previousPage.SetActive(false);
        nextPage.SetActive(false);
        pageIndex = 1;
        PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), string.Empty, SearchCallBack,10,1);
    }
    /// <summary>
    /// On a failed operation nothing changes, so the rows from the previous reply stay visible.
    /// </summary>
    private void SearchCallBack(bool state, GetCustomerClientsData data)
    {
        if (data.IsOperationSuccess)
        {
            dataCount = data.Result.RecordCount;
            Items = data.Result.Items;
            // For example, 23 records give 3 pages and 0 records give 0 pages, which hides both
            // page buttons.
            pageCount = Mathf.CeilToInt((float)data.Result.RecordCount / 10);
            Refresh();
            IsShowPageButton();
        }
    }
    private void Refresh()
    {
        if (Items != null)
        {
            // This relies on a reply holding at most ten items, the page size requested; any extra
            // item would index past the ten-row pool.
            for (int i = 0; i < Items.Count; i++)
            {
                _buttonPool[i].name.text = Items[i].Name;
                _buttonPool[i].timer.text = Items[i].CreatedOn;
                _buttonPool[i].item.SetActive(true);
                // Assigning onClick replaces the row's earlier handler instead of adding another.
                EventTriggerListener.Get(_buttonPool[i].item).onClick = ClickBack;
            }
            // Rows past this page's items are hidden, so a short last page shows no stale entries.
            for (int i = Items.Count; i < _buttonPool.Count; i++)
            {
                _buttonPool[i].item.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < _buttonPool.Count; i++)
            {
                _buttonPool[i].item.SetActive(false);
            }
        }
    }
    private void ClickBack(GameObject go)
    {
        // The row's name is its pool index, which is also the item's position on the current page.
        int goID = int.Parse(go.name);
        if (CallBackHandle != null)
        {
            CallBackHandle(Items[goID]);
        }
        Close();
    }
    /// <summary>
    /// Previous is hidden on the first page and Next on the last; both show in between, and neither
    /// shows with one page or none.
    /// </summary>
    private void IsShowPageButton()
    {
        if (pageCount > 1)
        {
            if (pageIndex <= 1)
            {
                previousPage.SetActive(false);
                nextPage.SetActive(true);
            }
            else if (pageIndex >= pageCount)
            {
                nextPage.SetActive(false);
                previousPage.SetActive(true);
            }
            else
            {
                previousPage.SetActive(true);
                nextPage.SetActive(true);
            }
        }
        else
        {
            previousPage.SetActive(false);
            nextPage.SetActive(false);
        }
    }
    public class ButtonNode
    {
        public GameObject item;
        public Text timer;
        public Text name;
    }
    /// <summary>
    /// Only rows missing up to count are created, so a second call adds nothing. When the prefab is
    /// unset it returns false and _buttonPool stays null.
    /// </summary>
    private bool CreateButtonPool(int count)
    {
        if (customItemPrefab == null)
        {
            return false;
        }
        if (_buttonPool == null)
        {
            _buttonPool = new List<ButtonNode>();
        }
        for (int i = _buttonPool.Count; i < count; i++)
        {
            GameObject go = GameObject.Instantiate(customItemPrefab
                            ) as GameObject;
            go.name = i.ToString();
            Transform t = go.transform;
            t.SetParent(viewParent, true);
            t.localEulerAngles = Vector3.zero;
            t.localScale = Vector3.one;
            // The "title" child's Text ends up showing the customer name and the "timer" child's
            // Text the creation time.
            Text timer = t.Find("title").GetComponent<Text>();
            Text name = t.Find("timer").GetComponent<Text>();
            ButtonNode target = new ButtonNode();
            target.item = go;
            target.name = timer; 
            target.timer = name;
            _buttonPool.Add(target);
        }
        for (int i = 0; i < _buttonPool.Count; i++)
        {
            _buttonPool[i].item.SetActive(false);
        }
        return true;
    }
    /// <summary>
    /// Initialize's request is asynchronous, so CallBackHandle is set before any row can be
    /// clicked.
    /// </summary>
    public void OpenPanel(Action<ClientsResponseData> callback)
    {
        Open();
        Initialize();
        CallBackHandle = callback;
    }
}

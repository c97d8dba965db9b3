/*
 * Lists reminder entries as buttons beside an embedded browser and loads the clicked entry's URL.
 * Open requests page 1 with a page size of 10. Each reply adds one button and one reminder per
 * item, advances PageIndex and requests the next page, so the pages are fetched in a chain before
 * the buttons are shown. CallBack turns a button's 1-based name into an index into reminderData.
 * Close resets the page counter, clears both lists and destroys the created buttons.
 */
using System.Collections.Generic;
using ZenFulcrum.EmbeddedBrowser;
using UnityEngine;
using UnityEngine.UI;

public class ActivityPanel : UIView
{
    public Button closeBtn;
    public Transform parent;
    public GameObject buttonPrefab;
    public Browser brower;
    public Text txtNoRecords;

    List<ButtonNode> buttonPool = new List<ButtonNode>();
    private List<RemindersData> reminderData = new List<RemindersData>();
    private Color selectColor = new Color(80f / 255f, 165f / 255f, 81f / 255f, 1);
    private Color defaultColor = new Color(1f, 1f, 1f, 1f);

    int PageIndex { get; set; }
    int PageCount { get; set; }

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
        brower = GetComponentInChildren<Browser>();
        PageIndex = 1;
        brower.onNavStateChange += () =>
        {
            if (brower.IsLoadingRaw)
            {
                if (LoadingPanel.loadingPanel != null)
                {
                    LoadingPanel.loadingPanel.openLoading("正在加载，请稍后");
                }
            }
            else
            {
                if (LoadingPanel.loadingPanel != null)
                    LoadingPanel.loadingPanel.closeLoading();
            }
        };
    }

    public override void Open()
    {
        base.Open();
        UpdateActivity(PageIndex);
    }

    private void UpdateActivity(int pageIndex)
    {
        GetReminderRequestData requestData = new GetReminderRequestData();
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.IsOnlyPopup = false;
        requestData.IsAllArchivedIDsRequired = false;
        requestData.PageSize = 10;
        PCController.pcController.personGetReminder(requestData, pageIndex, GetReminderCallBack);
    }

    private void GetReminderCallBack(bool state, GetReminderReponseResultData data)
    {
        if (data.IsOperationSuccess)
        {
            int count = data.Result.RecordCount;
            // PageCount is the record count divided by 10, rounded up: 23 records give 3 pages and
            // 0 records give 0.
            PageCount = Mathf.CeilToInt(count / (float)10);
            // While the current page exists, its items are appended. With 0 records, the first
            // reply goes straight to the else branch and only the no-records text is set.
            if (PageIndex <= PageCount)
            {
                // i runs over global positions for this page, so page 2 with 10 items covers 10 to
                // 19 and names its buttons "11" to "20".
                for (int i = (PageIndex - 1) * 10; i < (PageIndex - 1) * 10 + data.Result.Reminders.Count; i++)
                {
                    GameObject item = GameObject.Instantiate(buttonPrefab);
                    item.name = (i + 1).ToString();
                    item.transform.SetParent(parent);
                    item.transform.localEulerAngles = Vector3.zero;
                    item.transform.localScale = Vector3.one;
                    ButtonNode node = new ButtonNode();
                    node.item = item;
                    node.image = item.transform.GetComponent<Image>();
                    node.text = item.transform.Find("Text").GetComponent<Text>();
                    item.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        CallBack(item);
                    });
                    buttonPool.Add(node);
                    // On later pages, i minus 10 times (PageIndex - 1) is the item's index within
                    // this page's reply. On page 1 that index is i itself.
                    if (i >= 10)
                    {
                        reminderData.Add(data.Result.Reminders[System.Math.Abs(10 * (PageIndex - 1) - i)]);
                    }
                    else
                    {
                        reminderData.Add(data.Result.Reminders[i]);
                    }
                }
                PageIndex++;
                // Once the last page has been appended, every button is activated and titled, and
                // the first entry is selected.
                if (PageIndex > PageCount)
                {
                    for (int i = 0; i < reminderData.Count; i++)
                    {
                        buttonPool[i].item.SetActive(true);
                        buttonPool[i].text.text = reminderData[i].Title;
                    }
                    if (count > 0)
                    {
                        CallBack(buttonPool[0].item);
                    }
                }
                // The next request is sent even after the last page. Its reply takes the else
                // branch, which applies the titles again and reselects the first entry.
                UpdateActivity(PageIndex);
            }
            else
            {
                for (int i = 0; i < reminderData.Count; i++)
                {
                    buttonPool[i].item.SetActive(true);
                    buttonPool[i].text.text = reminderData[i].Title;
                }
                if (count > 0)
                {
                    CallBack(buttonPool[0].item);
                }
            }

            SetNoRecordMsg(true);
        }
        else
        {
            PCController.pcController.showAlertMessage(data.ErrorMessage, 3);
        }
    }

    private void CallBack(GameObject go)
    {
        int index;
        // Name "4" highlights buttonPool[3] and loads reminderData[3].Url. A name that does not
        // parse changes nothing.
        if (int.TryParse(go.name, out index))
        {
            for (int i = 0; i < buttonPool.Count; i++)
            {
                if (index - 1 == i)
                {
                    buttonPool[i].image.color = selectColor;
                    buttonPool[i].text.color = Color.white;
                }
                else
                {
                    buttonPool[i].image.color = defaultColor;
                    buttonPool[i].text.color = Color.black;
                }
            }
            SetUrl(reminderData[index - 1].Url);
        }
    }

    private void SetUrl(string url)
    {
        brower.Url = url;
    }

    private void SetNoRecordMsg(bool NotFirstLoad)
    {
        if (reminderData.Count == 0 && NotFirstLoad)
        {
            txtNoRecords.text = "目前尚无记录！";
        }
        else
        {
            txtNoRecords.text = string.Empty;
        }
    }

    private void InitActivity()
    {

    }

    public override void Close()
    {
        base.Close();
        SetNoRecordMsg(false);
        // Resetting PageIndex makes the next Open fetch from page 1 again.
        PageIndex = 1;
        buttonPool.Clear();
        reminderData.Clear();
        if (parent.childCount > 0)
        {
            // Children are destroyed from the last one down to index 1, so the first child under
            // parent is kept.
            for (int i = parent.childCount - 1; i >= 1; i--)
            {
                GameObject.Destroy(parent.GetChild(i).gameObject);
            }
        }
    }

    public class ButtonNode
    {
        public GameObject item;
        public Image image;
        public Text text;
    }
}

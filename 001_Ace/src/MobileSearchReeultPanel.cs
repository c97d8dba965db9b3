/*
 * Shows paged floor-plan search results as a grid of clickable tiles inside a singleton panel,
 * which is built from a Resources prefab on first access. Open resets the counter and page index,
 * sizes the grid for the device, and asks MobileController for page 1 using the location and
 * community set earlier by InitLoaclPos. ResultCallBack then builds tiles in InitData and queues
 * their image URLs. A coroutine downloads the queued images one at a time, and the status field
 * gates scrolling, so reaching the bottom requests the next page only once that queue has drained.
 * Clicking a tile highlights it, waits half a second, passes the chosen scan JSON to
 * CSencesController and closes.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class MobileSearchReeultPanel : MonoBehaviour
{
    /// <summary>
    /// Load state shared by LoadSolutionJson, the image coroutine, ResultCallBack and Offset;
    /// Offset requests another page only when this is None, which happens after the image queue
    /// empties or a request fails.
    /// </summary>
    private LoadStatus status;
    private const string Path = "Mobile/MobileSearchResultPanel";
    private static MobileSearchReeultPanel instance;
    private string localPos;
    private string communityPos;
    /// <summary>
    /// 1-based page number sent to the server; Open resets it to 1, and each bottom-reached scroll
    /// while idle increments it.
    /// </summary>
    private int Index;
    /// <summary>
    /// Static reference set in Awake to this component's own GameObject; Open and Close toggle it.
    /// </summary>
    private static GameObject panel;
    private ScrollRect rect;
    private GridLayoutGroup gridGroup;
    private Transform parent;
    private Button closeBtn;
    private GameObject noResult;
    private GameObject haveResult;
    private Text resultText;
    private Button noResultBtn;
    /// <summary>
    /// Template tile: Init takes the first child of the grid content and Open hides it. Close
    /// destroys every content child after index 0, so the template must stay first.
    /// </summary>
    public GameObject prefab;
    private RectTransform gridRect;
    private bool searchResultState;
    private int count;
    private float scrollSensitivity = 4f;
    /// <summary>
    /// 一页的个数
    /// </summary>
    private int pageSize = 6;
    /// <summary>
    /// Queue of pending image downloads, each a dictionary with a "url" string and an "image"
    /// Image; InitData appends to it and LoadSolutionImage removes from the front.
    /// </summary>
    private List<Dictionary<string, object>> waitLoading=new List<Dictionary<string, object>>();
    /// <summary>
    /// Per-tile record linking the instantiated tile to its image and scan JSON; GetSolutionData
    /// finds it by the tile's name, which InitData sets to the solution ID.
    /// </summary>
    public class TempJsonData
    {
        public GameObject item;
        public string imageUrl;
        public string scanJsonUrl;
        public string scanJsonId;
        public Image image;
    }
    private List<TempJsonData> items=new List<TempJsonData>();
    /// <summary>
    /// Lazily instantiates the panel prefab under PanelManger's root, stretches it over the parent
    /// with zero insets and full anchors, resets rotation and scale, and caches the component for
    /// later calls.
    /// </summary>
    public static MobileSearchReeultPanel Instance
    {
        get
        {
            if (instance == null)
            {
                var tempRoot = Instantiate(Resources.Load<GameObject>(Path));
                tempRoot.transform.SetParent(PanelManger.GetRoot().transform);
                RectTransform rt = tempRoot.GetComponent<RectTransform>();
                rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, 0);
                rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, 0);
                rt.anchorMin = Vector2.zero;
                rt.anchorMax = Vector2.one;
                tempRoot.transform.localEulerAngles = Vector3.zero;
                tempRoot.transform.localScale = Vector3.one;
                instance = tempRoot.GetComponent<MobileSearchReeultPanel>();
            }
            return instance;
        }
    }
    /// <summary>
    /// 查询结果状态更新
    /// </summary>
    public bool SearchResultState
    {
        get
        {
            return searchResultState;
        }
        // Swaps the result list and the no-result view; ResultCallBack assigns this before Count,
        // so Count's color reads the new state.
        private set
        {
            searchResultState = value;
            haveResult.SetActive(value);
            noResult.SetActive(!value);
        }
    }
    /// <summary>
    /// 户型图数量
    /// </summary>
    public int Count
    {
        get
        {
            return count;
        }
        // Writes the number into the header text inside a rich-text color tag, red when
        // SearchResultState is true and green otherwise; Open sets it to 0 before the first
        // request.
        private set
        {
            count = value;
            string tempColor = SearchResultState ? "red" : "green";
            resultText.text = string.Format("为您找到<color={0}>{1}</color>张符合要求的户型图", tempColor, value);
        }
    }
    void Awake()
    {
        panel = this.transform.gameObject;
        Init();

    }
    /// <summary>
    /// 启动界面
    /// </summary>
    public void Open()
    {
        Count = 0;
        panel.SetActive(true);
        prefab.SetActive(false);
        noResult.SetActive(false);
        // Page numbering starts at 1; Offset increments from here.
        Index = 1;
        var deviceName = SystemInfo.deviceModel;
        PanelManger.scaler.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;

        // These two device model strings get 10 tiles per page (5 columns); every other device
        // gets 8 (4 columns).
        if (deviceName.Contains("iPhone10,3") || deviceName.Contains("iPhone10,6"))
        {
            SetScrollViewShowCount(10);
        }
        else
        {
            SetScrollViewShowCount(8);
        }
        LoadSolutionJson();
    }
    /// <summary>
    /// Resolves child widgets by hierarchy path, so renaming any of these nodes in the prefab makes
    /// the lookups fail with a null reference.
    /// </summary>
    private void Init()
    {
        closeBtn = panel.transform.Find("TopPanel/closeBtn").GetComponent<Button>();
        haveResult = panel.transform.Find("CenterPanel/showResult").gameObject;
        noResult = panel.transform.Find("CenterPanel/NoResult").gameObject;
        parent = panel.transform.Find("CenterPanel/showResult/Scroll View/Viewport/Content");
        rect = panel.transform.GetComponentInChildren<ScrollRect>();
        gridGroup = parent.GetComponent<GridLayoutGroup>();
        prefab = parent.transform.GetChild(0).gameObject;
        gridRect = parent.GetComponent<RectTransform>();
        // Every scroll change runs Offset, which is the paging trigger.
        rect.onValueChanged.AddListener(Offset);
        rect.scrollSensitivity = scrollSensitivity;
        resultText = panel.transform.Find("CenterPanel/topBg/Text").GetComponent<Text>();
        noResultBtn = noResult.transform.Find("RawImage").GetComponent<Button>();
        noResult.gameObject.SetActive(false);
        // The no-result button returns to MobileSelectHouseType and the close button to
        // MobileSearchTypePanel; both then Close this panel.
        noResultBtn.onClick.AddListener(() =>
        {
            MobileSelectHouseType.Open(true);
            Close();
        });
        closeBtn.onClick.AddListener(() =>
        {
            MobileSearchTypePanel.Open();
            Close();
        });
    }
    /// <summary>
    /// 设置每一页请求并展示的个数,目前都是偶数
    /// </summary>
    /// <param name="count"></param>
    private void SetScrollViewShowCount(int count)
    {
        pageSize = count;
        gridGroup.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
        gridGroup.constraintCount = count / 2;

    }
    /// <summary>
    /// Must be called before Open: the stored strings are sent with every page request, and
    /// communityPos also goes into ResultJson.
    /// </summary>
    public void InitLoaclPos(string local, string commit)
    {
        this.localPos = local;
        this.communityPos = commit;
    }
    private void LoadSolutionJson()
    {
        status = LoadStatus.BeginLoading;
        // The callback arrives later; status stays BeginLoading until images load or the request
        // fails, which keeps Offset from firing meanwhile.
        MobileController.Instance.personalSolutionJson(localPos, communityPos, Index, pageSize, ResultCallBack);
    }
    /// <summary>
    /// On success, sets the result state and count from RecordCount and builds tiles for this page;
    /// a count of zero returns early and leaves status at BeginLoading. On failure, resets status
    /// to None so a later scroll can retry, and shows the server error as a toast.
    /// </summary>
    private void ResultCallBack(bool state, SolutionJsonsReponseResultData data)
    {
        if (data.IsOperationSuccess)
        {
            SearchResultState = data.Result.RecordCount > 0;
            Count = data.Result.RecordCount;
            if (Count <= 0)
            {
                return;
            }
            InitData(data.Result.SolutionJsons);
        }
        else
        {
            status = LoadStatus.None;
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage,0);
        }
    }
    /// <summary>
    /// A vertical ScrollRect's normalized y reaches 0 at the bottom. Only when idle does this bump
    /// the page index and fetch the next page, and it sets Waiting first so further scroll events
    /// in the same drag send no duplicate request.
    /// </summary>
    private void Offset(Vector2 offset)
    {
        if (offset.y <= 0 && status == LoadStatus.None)
        {
            Index += 1;
            status = LoadStatus.Waiting;
            LoadSolutionJson();
        }
    }
    /// <summary>
    /// Appends one tile per entry to the existing tiles instead of replacing them, so later pages
    /// extend the grid. Each tile is named by its ID, titled with its description (three spaces if
    /// empty) and floor area, given a black background and queued for its image; the download
    /// coroutine starts after the loop.
    /// </summary>
    private void InitData(List<SolutionJsonsData> jsonData)
    {
        for (int i = 0; i < jsonData.Count; i++)
        {
            GameObject go = Instantiate(prefab, parent);
            go.name = jsonData[i].ID.ToString();
            go.transform.SetParent(parent);
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            TempJsonData tempJsonData = new TempJsonData();
            tempJsonData.item = go;
            //标题
            var texttile = go.transform.Find("houseLocation").GetComponent<Text>();
            var tempDes = string.IsNullOrEmpty(jsonData[i].HouseTypeDescription) ? "   " : jsonData[i].HouseTypeDescription;
            texttile.text = string.Format("{0}  建筑面积约为{1}㎡",tempDes, jsonData[i].FloorAreaSquareMeter);
            tempJsonData.imageUrl = jsonData[i].SolutionImageUrl;
            tempJsonData.image = go.transform.Find("contentImage").GetComponent<Image>();
            tempJsonData.scanJsonUrl = jsonData[i].ScanedJsonUrl;
            tempJsonData.scanJsonId = jsonData[i].ID.ToString();
            //图片
            var tempImageDic = new Dictionary<string, object>();
            tempImageDic["url"] = tempJsonData.imageUrl;
            tempImageDic["image"] = tempJsonData.image;
            waitLoading.Add(tempImageDic);
            //背景
            go.transform.Find("Image").GetComponent<Image>().color = Color.black;
            //点击选中当前
            go.GetComponent<Button>().onClick.AddListener(() => { ClickBg(go); });
            items.Add(tempJsonData);
        }
        //加载图片
        StartCoroutine(LoadSolutionImage());
    }
    /// <summary>
    /// Downloads queued images one after another from the front of waitLoading and builds a
    /// full-size sprite with a centered pivot for each success. A failed download or a destroyed
    /// Image is skipped but still dequeued. Status goes to Loading, then Finished, for each item
    /// and becomes None only once the queue is empty, which re-enables paging in Offset.
    /// </summary>
    IEnumerator LoadSolutionImage()
    {

        while (waitLoading.Count>0)
        {
            status = LoadStatus.Loading;
            var dic = waitLoading[0];
            var url = dic["url"].ToString();
            var image = dic["image"] as Image;
            WWW www = new WWW(url);
            yield return www;

            if (www.isDone && string.IsNullOrEmpty(www.error) &&
                image!=null)
            {
                Texture2D tex = www.texture;
                Sprite sp = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                image.sprite = sp;
            }
            if (waitLoading.Count > 0)
            {
                waitLoading.RemoveAt(0);
            }
            // Runs after each download to release assets that are no longer referenced.
            Resources.UnloadUnusedAssets();
            status = LoadStatus.Finished;
        }

        if (waitLoading.Count == 0)
        {
            status = LoadStatus.None;
        }

    }

    /// <summary>
    /// Single-download form of the loader body: it logs the URL and has no queue or status
    /// handling.
    /// </summary>
    IEnumerator LoadImage(string url, Image image)
    {
        Debug.Log(url);
        WWW www = new WWW(url);
        yield return www;

        if (www.isDone && string.IsNullOrEmpty(www.error) &&
            image != null)
        {
            Texture2D tex = www.texture;
            Sprite sp = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            image.sprite = sp;

        }

    }

    /// <summary>
    /// Turns the tapped tile white; DelayDo then waits 0.5 s before DoSh acts on the tile's name.
    /// </summary>
    private void ClickBg(GameObject go)
    {
        // 选中的地方，设置另外的背景
        go.transform.Find("Image").GetComponent<Image>().color = Color.white;
        StartCoroutine(DelayDo(go.name));
    }
    IEnumerator DelayDo(string name)
    {
        yield return new WaitForSeconds(0.5f);
        DoSh(name);
    }

    /// <summary>
    /// Looks up the tile record by name, builds the layout JSON from its scan URL and ID, hands it
    /// to CSencesController and closes the panel.
    /// </summary>
    private void DoSh(string name)
    {
        TempJsonData tempJsonData = GetSolutionData(name);
        var ResultJson = this.ResultJson(tempJsonData.scanJsonUrl, tempJsonData.scanJsonId);
        CSencesController.Instance.uiSelectDesignHouseLayoutInfo(ResultJson);
        Close();
    }
    /// <summary>
    /// Linear search over items comparing each tile's GameObject name with id; returns the first
    /// match, or null.
    /// </summary>
    private TempJsonData GetSolutionData(string id)
    {
        TempJsonData tempJsonData = null;
        if (items.Count > 0)
        {
            foreach (var tempJson in items)
            {
                if (tempJson.item.name.Equals(id))
                {
                    tempJsonData = tempJson;
                    break;
                }
            }

        }

        return tempJsonData;
    }
    /// <summary>
    /// Stops downloads and pending click delays first so no coroutine touches destroyed tiles. It
    /// then destroys every content child except the template at index 0, iterating backwards so
    /// indexes stay valid, and clears both lists before hiding the panel.
    /// </summary>
    public void Close()
    {
        StopAllCoroutines();
        //删除
        if (parent.childCount > 1)
        {
            for (int i = parent.childCount-1; i>=1; i--)
            {
                DestroyImmediate(parent.GetChild(i).gameObject);
            }

        }
        if (waitLoading.Count > 0)
        {
            waitLoading.Clear();
        }
        if (items.Count > 0)
        {
            items.Clear();
        }
        panel.SetActive(false);
    }
    /// <summary>
    /// Serializes a DesignHouseLayoutInfoData with LitJson: the location is read from
    /// MobileSearchTypePanel's city text and the community from communityPos, alongside the chosen
    /// scan URL and ID and fixed version and draw-type values.
    /// </summary>
    private string ResultJson(string url = "", string id = "")
    {

        DesignHouseLayoutInfoData infoData = new DesignHouseLayoutInfoData()
        {
            Location = MobileSearchTypePanel.LocationValue,
            CommunityName =this.communityPos,
            ProvideVersion = 1,
            mobileSelectDrawType = -1,
            ScanningJsonUrl = url,
            ScanningID = id
        };
        return LitJson.JsonMapper.ToJson(infoData);
    }
}

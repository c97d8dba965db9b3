/*
 * Lists saved house layouts that match a location and community set through Init(string, string),
 * fetching them in requests of 6 as the user scrolls. Open asks for the first page. ResultCallBack
 * updates the count header and builds one item per record, and LoadSolutionImage downloads the
 * queued pictures one at a time. The shared status field gates paging: Offset fetches more only
 * when status is None. Clicking an item highlights it, and a second later the panel sends that
 * layout's scan URL and ID to CSencesController and closes.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 找到的户型展示
/// </summary>
public class HouseSearchResultPanel : MonoBehaviour
{
    #region 变量
    /// <summary>
    /// Set by LoadSolutionJson, ResultCallBack and LoadSolutionImage and read by Offset; only None
    /// lets a scroll fetch another page.
    /// </summary>
    LoadStatus status;
    string locationPos;
    string communityPos;

    public Button closeBtn;
    public GameObject noResult;
    public GameObject haveResult;
    public Button noResultBtn;
    public Text resultText;
    public Scrollbar slider;
    public ScrollRect rect;
    public GameObject prefab;
    public Transform parent;
    RectTransform gridRect;

    bool searchResultState;
    int count;

    /// <summary>
    /// 等待加载的图片
    /// </summary>
    List<Dictionary<string, object>> waitLoading = new List<Dictionary<string, object>>();
    /// <summary>
    /// 所有item
    /// </summary>
    List<HouseJsonNode> items = new List<HouseJsonNode>();

    #endregion

    #region 属性

    public bool SearchResultState
    {
        get
        {
            return searchResultState;
        }
        private set
        {
            searchResultState = value;
            haveResult.SetActive(value);
            noResult.SetActive(!value);
        }
    }

    public int Count
    {
        get
        {
            return count;
        }
        private set
        {
            count = value;
            // A positive count shows the list with a red number, and zero shows the no-result view
            // with a green number; for example, Count = 3 writes 3 in red.
            SearchResultState = value > 0;
            string stateColor = SearchResultState ? "red" : "green";
            resultText.text = string.Format("为您找到<color={0}>{1}</color>张符合要求的户型图", stateColor, value);
        }
    }

    public bool State
    {
        get
        {
            return gameObject.activeSelf;
        }
    }

    #endregion

    #region 函数

    public void Open()
    {
        gameObject.SetActive(true);
        // Each opening restarts paging at the first page.
        Index = 1;
        // When a location is already set, the result view appears before the first reply; the
        // reply's Count then picks the final view.
        if (!string.IsNullOrEmpty(locationPos))
        {
            haveResult.SetActive(true);
            noResult.SetActive(false);
        }
        LoadSolutionJson();
    }

    public void Initialize()
    {
        parent.Find("Image").gameObject.SetActive(false);
        Index = 1;
        gridRect = parent.GetComponent<RectTransform>();
        rect.onValueChanged.AddListener(Offset);
        rect.scrollSensitivity = 6;
        gameObject.SetActive(false);
        closeBtn.onClick.AddListener(() => { Close(); HouseUIManger.Instance.HouseTypeSearch.Open(); });
        // Continuing without a match sends layout info with an empty scan URL and ID.
        noResultBtn.onClick.AddListener(() => { string json = ResultHouseJson(string.Empty, string.Empty); CSencesController.Instance.uiSelectDesignHouseLayoutInfo(json); Close(); });
        Count = 0;
    }

    int Index = 1;
    /// <summary>
    /// ScrollRect reports a normalized position whose y reaches 0 at the bottom, so reaching the
    /// end while idle asks for the next page. For example, after page 1, Index becomes 2.
    /// </summary>
    void Offset(Vector2 offset)
    {
        if (offset.y <= 0 && status == LoadStatus.None)
        {
            Index++;
            status = LoadStatus.Waiting;
            LoadSolutionJson();
        }
    }

    void Init(List<SolutionJsonsData> jsonData)
    {
        if (jsonData.Count <= 0)
            return;
        for (int i = 0; i < jsonData.Count; i++)
        {
            GameObject go = Instantiate(prefab, parent);
            // The record ID becomes the object name, which GetSolutionData later matches to find
            // this node.
            go.name = jsonData[i].ID.ToString();
            go.transform.SetParent(parent);
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            HouseJsonNode node = new HouseJsonNode();
            node.item = go;
            Text houseTypeText = go.transform.Find("houseType").GetComponent<Text>();
            Text houseLocationText = go.transform.Find("houseLocation").GetComponent<Text>();
            houseTypeText.text = string.Format("{0}㎡  {1}", jsonData[i].FloorAreaSquareMeter, jsonData[i].HouseTypeDescription);
            houseLocationText.text = string.Format("{0}  {1}", jsonData[i].CityName, jsonData[i].CommunityName);
            node.imageUrl = jsonData[i].SolutionImageUrl;
            node.image = go.transform.Find("contentImage").GetComponent<Image>();
            node.scanJsonUrl = jsonData[i].ScanedJsonUrl;
            node.scanJsonId =  jsonData[i].ID.ToString();

            // Queue entry for LoadSolutionImage: the picture URL under "url" and the target Image
            // under "image".
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic["url"] = node.imageUrl;
            dic["image"] = node.image;
            waitLoading.Add(dic);
            go.transform.Find("bg").gameObject.SetActive(false);
            go.GetComponent<Button>().onClick.AddListener(() => { ClickBg(go); });
            items.Add(node);
        }
        StartCoroutine(LoadSolutionImage());
    }

    void LoadSolutionJson()
    {
        // BeginLoading blocks Offset from starting another request until the reply and its
        // pictures have been handled.
        status = LoadStatus.BeginLoading;
        PCController.pcController.personalSolutionJson(locationPos, communityPos, Index, 6, ResultCallBack);
    }

    IEnumerator LoadSolutionImage()
    {
        // Takes the head of the queue and drops it after one attempt, so a failed download is not
        // retried and the item keeps its current picture. Status becomes Finished after each
        // picture and None once the queue is empty.
        while (waitLoading.Count > 0)
        {
            status = LoadStatus.Loading;
            Dictionary<string, object> dic = waitLoading[0];
            string url = dic["url"].ToString();
            Image image = dic["image"] as Image;
            WWW www = new WWW(url);
            yield return www;
            if (www.isDone && string.IsNullOrEmpty(www.error) && image != null)
            {
                Texture2D texture = www.texture;
                Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                image.sprite = sprite;
            }
            if (waitLoading.Count > 0)
                waitLoading.RemoveAt(0);
            Resources.UnloadUnusedAssets();
            status = LoadStatus.Finished;
        }
        if (waitLoading.Count == 0)
        {
            status = LoadStatus.None;
        }
    }

    void ClickBg(GameObject go)
    {
        go.transform.Find("bg").gameObject.SetActive(true);
        StartCoroutine(DelayDo(go.name));
    }

    IEnumerator DelayDo(string name)
    {
        yield return new WaitForSeconds(1);
        DoSh(name);
    }

    void DoSh(string name)
    {
        HouseJsonNode node = GetSolutionData(name);
        string json = ResultHouseJson(node.scanJsonUrl, node.scanJsonId);
        CSencesController.Instance.uiSelectDesignHouseLayoutInfo(json);
        Close();
    }

    /// <summary>
    /// Location comes from the search panel and community from the current criteria; ProvideVersion
    /// and mobileSelectDrawType are fixed values.
    /// </summary>
    string ResultHouseJson(string url = "", string id = "")
    {
        DesignHouseLayoutInfoData houseInfoData = new DesignHouseLayoutInfoData();
        houseInfoData.Location = HouseUIManger.Instance.HouseTypeSearch.LocationValue;
        houseInfoData.CommunityName = communityPos;
        houseInfoData.ProvideVersion = 1;
        houseInfoData.mobileSelectDrawType = -1;
        houseInfoData.ScanningJsonUrl = url;
        houseInfoData.ScanningID = id;
        string json = JsonMapper.ToJson(houseInfoData);
        return json;
    }

    HouseJsonNode GetSolutionData(string id)
    {
        // Returns the first item whose object name equals id, or null when none matches.
        HouseJsonNode house = null;
        if (items.Count > 0)
        {
            foreach (var item in items)
            {
                if (item.item.name.Equals(id))
                {
                    house = item;
                    break;
                }
            }
        }
        return house;
    }

    void ResultCallBack(bool state, SolutionJsonsReponseResultData data)
    {
        if (data.IsOperationSuccess)
        {
            Count = data.Result.RecordCount;
            // With no records, nothing is built and status stays BeginLoading, so scrolling
            // requests no more pages.
            if (Count <= 0)
                return;
            Init(data.Result.SolutionJsons);
        }
        else
        {
            // Only the failure path resets status here, which lets a later scroll try again.
            status = LoadStatus.None;
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage, 0);
        }
    }

    /// <summary>
    /// 参数
    /// </summary>
    public void Init(string localPos, string commuityPos)
    {
        locationPos = localPos;
        communityPos = commuityPos;
    }

    void Close()
    {
        // Coroutines stop first, so no pending download or delayed click touches items that are
        // about to be destroyed.
        StopAllCoroutines();
        DestroyExistPrefab();
        if (waitLoading.Count > 0)
        {
            waitLoading.Clear();
        }
        if (items.Count > 0)
        {
            items.Clear();
        }
        // The criteria are cleared, so a later Open searches with empty values unless Init(string,
        // string) is called first.
        locationPos = string.Empty;
        communityPos = string.Empty;
        gameObject.SetActive(false);
    }

    void DestroyExistPrefab()
    {
        // Destroys children from the last down to index 1 and keeps the first child. Walking
        // backwards keeps indices valid while DestroyImmediate removes each child at once.
        if (parent.childCount > 1)
        {
            for (int i = parent.childCount - 1; i >= 1; i--)
            {
                GameObject.DestroyImmediate(parent.GetChild(i).gameObject);
            }
        }
    }

    #endregion

    /// <summary>
    /// 户型图的统一节点
    /// </summary>
    class HouseJsonNode
    {
        public GameObject item;
        public string imageUrl;
        public string scanJsonUrl;
        public string scanJsonId;

        public Image image;
    }
}

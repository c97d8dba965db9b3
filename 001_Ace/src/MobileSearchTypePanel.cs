/*
 * Drives a static search form in which the user picks a city, types a community name and launches
 * MobileSearchReeultPanel. The first Open builds the panel through Init; later calls only
 * reactivate it, restore the saved location or a gray placeholder, and register UpdateFouse with
 * Updater to lift the form while the input has focus. Typing runs SearchReslutBack, which queries
 * community names for the current city and fills the dropdown; choosing an option writes it back
 * into the input. The city comes from the picker or from device location started by localBtn; that
 * result arrives in GeteLocalPos, and UpdateLoacateState times it out after 10 seconds.
 * SearchCallBack turns the chosen community into a location string and opens the result panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class MobileSearchTypePanel
{
    private static string path = "Mobile/MobileSearchTypePanel";
    /// <summary>
    /// Null until the first Open, which runs Init; Close dereferences it, so Open must have run
    /// first.
    /// </summary>
    private static GameObject panel;
    private static Button closeBtn;
    private static DropDownTemplate dropTemplate;
    private static OptionSelector optionSelector;
    private static Text localInput;
    private static Button localBtn;
    private static InputField searchInput;
    private static Button searchBtn;
    private static string centerPath = "Top/Center/";
    private static GameObject cityPanel;
    private static Button sureCityBtn;
    private static Button closeCityBtn;
    /// <summary>
    /// Seconds since the location request started, accumulated by UpdateLoacateState and reset to 0
    /// on each start and each timeout.
    /// </summary>
    private static float elpise = 0;
    /// <summary>
    /// Placeholder shown in the city text; the search handlers treat this exact text, like an empty
    /// label, as no city chosen.
    /// </summary>
    private static string defaultStr = "请定位/选择小区所在城市";
    private static string defaultSearchStr = "请输入所在小区名称";
    /// <summary>
    /// City label saved when the picker opens and restored by the picker's cancel button.
    /// </summary>
    private static string currentSelectLocal = string.Empty;
    private static Dropdown provinceDrop;
    private static Dropdown cityDrop;
    private static Dropdown countryDrop;
    /// <summary>
    /// Resting position of the Top panel, captured in Init; handlers move the panel to fixed
    /// offsets (y 200 for the city picker, 290 while typing) and later restore this value.
    /// </summary>
    private static Vector2 adaptPanelOriginPos;
    public static RectTransform adaptPanelRt;
    private const float ResoulutionHeight = 720f;
    private static List<string> results = new List<string>();
    /// <summary>
    /// Raw city label text, read by MobileSearchReeultPanel when it builds its layout JSON; it can
    /// be the placeholder.
    /// </summary>
    public static string LocationValue
    {
        get
        {
            return localInput.text;
        }
    }
    /// <summary>
    /// Latest community list from the server, kept so GetValue can map the typed name to its
    /// province and city.
    /// </summary>
    public static List<CommunityReponseData> Result { get; private set; }
    private static bool searchBtnState;
    /// <summary>
    /// The setter mirrors the flag into searchBtn.interactable.
    /// </summary>
    public static bool SearchBtnState
    {
        get
        {
            return searchBtnState;
        }
        private set
        {
            searchBtnState = value;
            searchBtn.interactable = value;
        }
    }
    public static void Open()
    {
        if (panel == null)
        { Init(); }
        else
        {
            panel.SetActive(true);
        }

        // ZFTools.GetLocateInfo holds the last saved location string; when there is none, the gray
        // placeholder is shown instead.
        if (!string.IsNullOrEmpty(ZFTools.GetLocateInfo))
        {
            localInput.color = Color.black;
            localInput.text = ZFTools.GetLocateInfo;
        }
        else
        {
            localInput.color = ZFTools.GrayColor;
            localInput.text = defaultStr;
        }
        // Resets the option selector and closes the dropdown from the previous visit; the search
        // button starts disabled because the input has just been cleared.
        optionSelector.BackPos();
        PanelManger.scaler.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;
        searchInput.text = string.Empty;
        searchInput.placeholder.GetComponent<Text>().text =defaultSearchStr;
        SearchBtnState = false;
        dropTemplate.Close();
        // UpdateFouse then runs every frame through Updater until Close removes it.
        Updater.Instance.AddFun(UpdateFouse);
    }
    /// <summary>
    /// Loads the panel and wires every handler; Open calls this only while panel is still null.
    /// </summary>
    private static void Init()
    {
        panel = PanelManger.LoadPanel(path);
        adaptPanelRt = panel.transform.Find("Top").GetComponent<RectTransform>();
        adaptPanelOriginPos = adaptPanelRt.anchoredPosition;
        closeBtn = panel.transform.Find("Top/TopPanel/closeBtn").GetComponent<Button>();
        closeBtn.onClick.AddListener(() =>
        {
            MobileDrawWay.Open();
            Close();
        });
        optionSelector = panel.GetComponentInChildren<OptionSelector>();
        optionSelector.Init();
        dropTemplate = panel.transform.GetComponentInChildren<DropDownTemplate>();
        dropTemplate.gameObject.SetActive(false);
        localInput = panel.transform.Find(centerPath + "CityInput/Text").GetComponent<Text>();
        localBtn = panel.transform.Find(centerPath + "LocatBtn").GetComponent<Button>();
        searchInput = panel.transform.Find(centerPath + "CommunityInput").GetComponent<InputField>();
        searchBtn = panel.transform.Find(centerPath + "SearchBtn").GetComponent<Button>();
        cityPanel = panel.transform.Find("Location").gameObject;
        sureCityBtn = cityPanel.transform.Find("sureBtn").GetComponent<Button>();
        closeCityBtn = cityPanel.transform.Find("cancleBtn").GetComponent<Button>();
        cityPanel.SetActive(false);
        // Cancel restores the label saved in LocalSelectCallBack (gray if it was the placeholder),
        // hides the picker and puts the form back in place.
        closeCityBtn.onClick.AddListener(() =>
        {
            if (currentSelectLocal.Equals(defaultStr))
            {
                localInput.color = ZFTools.GrayColor;
            }
            else
            {
                localInput.color = Color.black;
            }
           
            localInput.text = currentSelectLocal;
            cityPanel.SetActive(false);
            ResetPos();
        });
        // Confirm takes the picker's selection. If a device location request is still pending
        // (localBtn disabled), it is stopped and the button is re-enabled. The new city is saved
        // through ZFTools, and the input's change event is fired again so the dropdown refreshes
        // for the new city.
        sureCityBtn.onClick.AddListener(() =>
        {
            var tempPos = optionSelector.LocalPos;
            if (!localBtn.interactable)
            {
                CUserInterface.StartLocation("false");
                localBtn.interactable = true;
            }
            localInput.color = Color.black;
            localInput.text = tempPos;
            ZFTools.SetLocateInfo(localInput.text);
            searchInput.onValueChanged.Invoke(searchInput.text);
            cityPanel.SetActive(false);
            ResetPos();
        });

        // Tapping the city text opens the picker; selecting and deselecting the search field swap
        // the placeholder and the dropdown.
        EventTriggerListener.Get(localInput.gameObject).onClick = LocalSelectCallBack;
        EventTriggerListener.Get(searchInput.gameObject).onSelect = SearchSelectBack;
        EventTriggerListener.Get(searchInput.gameObject).onDeselect = DeselectBack;
        searchInput.onValueChanged.AddListener(SearchReslutBack);
        searchInput.onEndEdit.AddListener(OnEndEdit);
       
        // Starts location only when there is network. The disabled button marks the request as
        // pending, and UpdateLoacateState is removed and re-added with elpise reset, which
        // restarts the 10-second timeout.
        localBtn.onClick.AddListener(() =>
        {
            if (ZFTools.IsConnectInternet())
            {
                CUserInterface.StartLocation("true");
                localBtn.interactable = false;
                elpise = 0;
                Updater.Instance.RemoveFun(UpdateLoacateState);
                Updater.Instance.AddFun(UpdateLoacateState);
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("开始定位", 1);
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("没有检测到网络，请检查网络", 0);
            }
        });
        searchBtn.onClick.AddListener(SearchCallBack);
    }
    /// <summary>
    /// Enables search only when text is present, and drops the form back to its resting position.
    /// </summary>
    private static void OnEndEdit(string currentInputString)
    { 
        SearchBtnState = !string.IsNullOrEmpty(searchInput.text);
        adaptPanelRt.anchoredPosition = adaptPanelOriginPos;
    }
    /// <summary>
    /// Saves the current label for cancel, preselects it in the picker, blanks the label, raises
    /// the form to y 200 and shows the picker.
    /// </summary>
    private static void LocalSelectCallBack(GameObject go)
    {
        currentSelectLocal = localInput.text;
        optionSelector.SetSelectPos(currentSelectLocal);
        localInput.text = string.Empty;
        adaptPanelRt.anchoredPosition =  new Vector2(0f, 200f);
        cityPanel.SetActive(true);
    }
    /// <summary>
    /// Focusing the search field cancels any open city picker through its cancel button, which
    /// restores the label and position, then clears the placeholder.
    /// </summary>
    private static void SearchSelectBack(GameObject go)
    {
        dropTemplate.Close();
        if (cityPanel.activeSelf)
        {
            closeCityBtn.onClick.Invoke();
        }
        cityPanel.SetActive(false);
        
        SearchBtnState = !string.IsNullOrEmpty(searchInput.text);
        searchInput.placeholder.GetComponent<Text>().text = string.Empty;
    }
    /// <summary>
    /// Leaving the field empty closes the dropdown and restores the placeholder; non-empty text
    /// keeps the dropdown open.
    /// </summary>
    private static void DeselectBack(GameObject go)
    {
        if (string.IsNullOrEmpty(searchInput.text))
        {
            dropTemplate.Close();
            searchInput.placeholder.GetComponent<Text>().text =defaultSearchStr;
        }
    }
    /// <summary>
    /// Runs on every text change. Empty text disables search. With no real city, it returns after
    /// the network check and leaves the button unchanged. If the text equals the option just picked
    /// (selectName), no query is sent, so selectCallBack's write-back does not query again;
    /// otherwise the server is asked for names that match the text in that city.
    /// </summary>
    private static void SearchReslutBack(string name)
    {
        if (!ZFTools.IsConnectInternet())
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("没有检测到网络，请检查网络", 0);
            return;
        }
        if (string.IsNullOrEmpty(name))
        {
            SearchBtnState= false;
            dropTemplate.Close();
            return;
        }
        if (string.IsNullOrEmpty(localInput.text) || localInput.text.Equals(defaultStr))
        {
            return;
        }
        localInput.color = Color.black;
        var pos = localInput.text;
        SearchBtnState = true;
        if (selectName.Equals(name))
        {
            return;
        }
        MobileController.Instance.personalCommunityNames(pos, name, CallBack);
    }
    /// <summary>
    /// Last option chosen from the dropdown; it starts as a fixed non-empty string and is replaced
    /// by each choice.
    /// </summary>
    private static string selectName = "aaaaaaa";
    /// <summary>
    /// Stores the full response in Result and passes only the community names to the dropdown; the
    /// list here is local and separate from the static results field. On failure, shows the server
    /// error as a toast.
    /// </summary>
    private static void CallBack(bool state, GetCommunityReponseResultData data)
    {
        if (data.IsOperationSuccess)
        {
            List<string> results = new List<string>();
            Result = data.Result;
            foreach (var tempdata in data.Result)
            {
                results.Add(tempdata.CommunityName);
            }
            dropTemplate.AddOptions(results, selectCallBack);
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage,0);
        }

    }
    private static void selectCallBack(string name)
    {
        selectName = name;
        searchInput.text = name;
        dropTemplate.Close();
    }
    /// <summary>
    /// Requires network and a real city. The typed text is matched against Result: a match gives a
    /// province-city location such as "A-B" for province A and city B, plus the canonical community
    /// name; otherwise the raw city label and typed text are used. InitLoaclPos must run before
    /// Open, because Open sends the first request.
    /// </summary>
    private static void SearchCallBack()
    {
        if(!ZFTools.IsConnectInternet())
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("没有检测到网络，请检查网络",0);
            return;
        }
        if (string.IsNullOrEmpty(localInput.text) || localInput.text.Equals(defaultStr))
        {
            return;
        }
        Close();
        CommunityReponseData tempData = GetValue(searchInput.text);
        string tempPos = string.Empty;
        if (tempData == null)
        {
            tempPos = localInput.text;
        }
        else
        {
            tempPos = string.Format("{0}-{1}", tempData.ProvienceName, tempData.CityName);
        }
        MobileSearchReeultPanel.Instance.InitLoaclPos(tempPos, tempData==null?searchInput.text: tempData.CommunityName);
        MobileSearchReeultPanel.Instance.Open();
    }
    /// <summary>
    /// 结算当前调整
    /// </summary>
    /// <param name="delta"></param>
    private static void UpdateFouse(float delta)
    {
        if(searchInput.isFocused)
        {
            adaptPanelRt.anchoredPosition = new Vector2(0f, 290f);
        }
    }
    /// <summary>
    /// 结算当前调整
    /// </summary>
    /// <param name="delta"></param>
    private static void UpdateLoacateState(float delta)
    {
        elpise += delta;
        if (elpise > 10)
        {
            if (!localBtn.interactable)
            {
                CUserInterface.StartLocation("false");
                localBtn.interactable = true;
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("定位失败，请重新定位", 0);
            }
            elpise = 0;
            Updater.Instance.RemoveFun(UpdateLoacateState);
        }
        
    }

    /// <summary>
    /// Passes index to PanelManger.CombineInfo and closes the form.
    /// </summary>
    private static void HouseDesign(int index)
    {
        PanelManger.CombineInfo(1, null, index, null);
        Close();
    }
    /// <summary>
    /// Hides the panel and the picker and stops UpdateFouse; the location timeout stays registered
    /// if a request is still pending.
    /// </summary>
    public static void Close()
    {
        panel.SetActive(false);
        Updater.Instance.RemoveFun(UpdateFouse);
        cityPanel.SetActive(false);
    }
    /// <summary>
    /// 重置位置
    /// </summary>
    private static void ResetPos()
    { 
    adaptPanelRt.anchoredPosition = adaptPanelOriginPos;
    }
    /// <summary>
    /// 依据名称获取数据
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    private static CommunityReponseData GetValue(string name)
    {
        CommunityReponseData tempValue = null;
        if (Result != null)
        {
            foreach (var data in Result)
            {
                if (data.CommunityName.Equals(name))
                {
                    tempValue = data;
                    break;
                }
            }
            
        }
        return tempValue;
    }
    /// <summary>
    /// Receives a location result as JSON. Empty JSON changes nothing but still ends a pending
    /// request. On success, it formats a province-city label, saves it and fires the input's change
    /// event again so the dropdown queries once more; on failure, it shows the error. In every case
    /// a disabled localBtn is re-enabled and the timeout removed.
    /// </summary>
    public static void GeteLocalPos(string json)
    {
        if (!string.IsNullOrEmpty(json))
        {
            var data = LitJson.JsonMapper.ToObject<ReturnMobileLocationData>(json);
            if (data.IsOperationSuccess)
            {
                var tempPos = string.Format("{0}-{1}", data.MobileLocationData.ProvienceName, data.MobileLocationData.CityName);
                localInput.color = Color.black;
                localInput.text = tempPos;
                ZFTools.SetLocateInfo(localInput.text);
                searchInput.onValueChanged.Invoke(searchInput.text);
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage, 0);
            }
        }
        if (!localBtn.interactable)
        {
            localBtn.interactable = true;
            Updater.Instance.RemoveFun(UpdateLoacateState);
        }
    }
}

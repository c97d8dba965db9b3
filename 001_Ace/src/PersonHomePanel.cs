/*
 * Runs a Unity home screen for a logged-in user with two tabs: a paged customer list, and a
 * basic-settings area with activity, render, about, version-check and logout entries. Init finds
 * every control by hierarchy path, wires the buttons and builds a pool of ten list rows. Open
 * selects the customer tab, which resets paging and requests page one. SearchCallBack then stores
 * that page, fills the pooled rows through Refresh and shows or hides the paging buttons, with
 * pageIndex, pageCount, searchText, dataCount and Items shared between search, paging and row
 * clicks. Two toggles change a range type on the server and then reload category and menu data,
 * and a first open pages through popup reminders before showing them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using LitJson;
public class PersonHomePanel : UIView
{
    /// <summary>
    /// Raised from OnCallBack with the clicked row's client data, before this panel opens the
    /// details panel and closes itself.
    /// </summary>
    public System.Action<ClientsResponseData> SetCusotmerDataDetailHandel; 
    
    #region 页面绑定UI

    /// <summary>
    /// 我的资料信息
    /// </summary>
    Button selfDataBtn;
    /// <summary>
    /// 客户管理按键
    /// </summary>
    Button customMgrBtn; 
    /// <summary>
    /// 基础设置按键
    /// </summary>
    Button basicBtn; 
    /// <summary>
    /// 客户姓名
    /// </summary>
    Text selfText;
    /// <summary>
    /// 客户头像
    /// </summary>
    RawImage selfImage;
    /// <summary>
    /// 默认头像贴图
    /// </summary>
    Texture2D defaultTexture;
    /// <summary>
    /// 我的按钮
    /// </summary>
    Button selfBtn;
    /// <summary>
    /// 方案设计按钮
    /// </summary>
    Button designBtn;
    /// <summary>
    /// 单品按钮
    /// </summary>
    public Button singleItemBtn; 
    /// <summary>
    /// 创建客户按键
    /// </summary>
    Button createBtn; 
    /// <summary>
    /// 搜索客户按键
    /// </summary>
    Button searchBtn; 
    /// <summary>
    /// 搜索客户输入框
    /// </summary>
    InputField searchInput;  
   
    /// <summary>
    /// 活动入口
    /// </summary>
    Button activityBtn;
    /// <summary>
    /// 渲染任务入口
    /// </summary>
    Button renderBtn;
    /// <summary>
    /// 关于页面入口
    /// </summary>
    Button abortBtn;
    /// <summary>
    /// 检查更新入口
    /// </summary>
    Button versionBtn;
    /// <summary>
    /// 退出登录
    /// </summary>
    Button quitBtn;
    #endregion


    /// <summary>
    /// Customer list area and settings area; after either tab click exactly one of them is active.
    /// </summary>
    public GameObject clientInfoGameObject;
    public GameObject basicGameObject;

    /// <summary>
    /// Icon sprites for each tab and bottom button, swapped between their default and selected
    /// versions on click.
    /// </summary>
    public Sprite defaultSpritecustom;
    public Sprite selectSpriteCustom;

    public Sprite defaultSpritebasic;
    public Sprite selectSpritebase;

    public Sprite defaultSpriteSingle;
    public Sprite selectSpriteSingle;
    public Sprite defaultMySelfSprite;
    public Sprite selectMySelfSprite;

    /// <summary>
    /// Container of the two range toggles; SwitchRangeType shows or hides it and may move it.
    /// </summary>
    public GameObject civeAndOfficeGame;
    public Toggle civeTog;
    public Toggle officeTog;

    /// <summary>
    /// Reusable list rows created in Init. Slot i shows Items[i] of the current page, so the pool
    /// must hold at least the page size of 10 that every client request sends.
    /// </summary>
    private List<ButtonNode> _buttonPool;
    
    /// <summary>
    /// One pooled list row: its GameObject, the click target and the six text cells that a client
    /// record is written into.
    /// </summary>
    public class ButtonNode
    {
        public GameObject item;
        public Button button;
        /// <summary>
        /// Pool slot number fixed at creation; it is also the row's position within the current
        /// page of Items.
        /// </summary>
        public int index;
        public Text import;
        public Text name;
        public Text phone;
        public Text build;
        public Text type;  
        public Text timer;
    
        /// <summary>
        /// Read at click time rather than when the listener is added, so Refresh can assign it
        /// later and Close can remove it; while it is null a click does nothing.
        /// </summary>
        public System.Action<int> CallBack;

        public ButtonNode(GameObject item, Button button, Text import, Text name, Text phone, Text build, Text type, Text timer,int index)
        {
            this.item = item;
            this.button = button;
            this.import = import;
            this.name = name;
            this.phone = phone;
            this.build = build;
            this.type = type;
            this.timer = timer;
            this.index = index;
            // The lambda captures the constructor parameter index, so the slot number passed to
            // CallBack stays the one given at creation.
            this.button.onClick.AddListener(() =>
            {
                if (CallBack != null)
                    CallBack(index);
            });   
        }
    }
    
    /// <summary>
    /// 数据条数
    /// </summary>
    int dataCount;

    /// <summary>
    /// Login results handed in through the ReceivePersonInfo and ReceiveInfoData methods. Open
    /// reads NewLoginData and infoData to fill the name and avatar, and Close sets all three back
    /// to null.
    /// </summary>
    DeviceAutoLoginResponseResultData LoginData;
    MutilDeviceLoginReponseResultData NewLoginData;
    GetCustomerInfoData infoData;

    public override void Init()
    {
        // The HeadImag object carries both this button and the avatar RawImage read below.
        // Clicking it closes this panel before the profile panel opens.
        selfDataBtn = transform.Find("Left/InfoBtn/HeadImag").GetComponent<Button>();     
        selfDataBtn.onClick.AddListener(() => { Close(); UIManger.Instance.OpenPanel<CustomerDataInfoPanel>().Open(); });

        customMgrBtn = transform.Find("Left/CustomMgrBtn").GetComponent<Button>();
        basicBtn = transform.Find("Left/BasicSetBtn").GetComponent<Button>();
        customMgrBtn.onClick.AddListener(ClickCustomerBtn);
        basicBtn.onClick.AddListener(ClickBasicInfoBtn);

        selfText = transform.Find("Left/InfoBtn/Text").GetComponent<Text>();
        selfImage = transform.Find("Left/InfoBtn/HeadImag").GetComponent<RawImage>();      

        // center is a static prefix, so these paths resolve under Center/CustomInfoPanel/.
        createBtn = transform.Find(center + "CreateCustomBtn").GetComponent<Button>();
        createBtn.onClick.AddListener(() => { Close(); UIManger.Instance.OpenPanel<CreateCustomPanel>().Open(); });
        searchBtn = transform.Find(center + "SearchBtn").GetComponent<Button>();
        searchBtn.onClick.AddListener(() =>
        {
            // A new search always restarts at page one. It stores the term in searchText so that
            // PreviousPage and NextPage keep requesting the same filter. searchInput is read only
            // at click time, after the assignment below has run.
            pageIndex = 1;
            searchText = searchInput.text;
            PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), searchText, SearchCallBack,10, 1);
        }); 
        searchInput = transform.Find(center + "SearchCustomInput").GetComponent<InputField>();

        selfBtn = transform.Find("Bottom/MyBtn").GetComponent<Button>();
        selfBtn.onClick.AddListener(()=> { });
        designBtn = transform.Find("Bottom/DesignBtn").GetComponent<Button>();
        designBtn.onClick.AddListener(() =>
        {
            PCController.pcController.BeginNewDesign();
        });
        // Second listener on the customer tab button. Unity runs listeners in the order they were
        // added, so ClickCustomerBtn first resets pageIndex and searchText, and then this requests
        // page one of up to ten clients with no filter.
        customMgrBtn.onClick.AddListener(() =>
        {
            PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), string.Empty, SearchCallBack,10, 1);
        });
        singleItemBtn.onClick.AddListener(() =>
        {
            ClickSingleItemBtn();
            UIManger.Instance.OpenPanel<ShowSingleProduct>().Open();
            

        });
        
        activityBtn = transform.Find("Center/BasicInfoPanel/ActiviBtn").GetComponent<Button>();
        renderBtn = transform.Find("Center/BasicInfoPanel/RendeBtn").GetComponent<Button>();
        abortBtn = transform.Find("Center/BasicInfoPanel/AbortBtn").GetComponent<Button>();
        abortBtn.onClick.AddListener(() => { });
        versionBtn = transform.Find("Center/BasicInfoPanel/VersionBtn").GetComponent<Button>();
        // The label shows the running application's version from Application.version.
        versionBtn.GetComponentInChildren<Text>().text = "版本更新(" + Application.version + ")";
        quitBtn = transform.Find("Center/BasicInfoPanel/QuitBtn").GetComponent<Button>();

        activityBtn.onClick.AddListener(() =>
        {
            UIManger.Instance.OpenPanel<ActivityPanel>().Open();
        });
        renderBtn.onClick.AddListener(() =>
        {
            UIManger.Instance.OpenPanel<RenderMangerPanel>().Open();
        });
        abortBtn.onClick.AddListener(() => { UIManger.Instance.OpenPanel<AbortUsPanel>().Open(); });

        // Range switching is handled by CiveClick and OfficeClick, which keep exactly one of the
        // two toggles on.
        EventTriggerListener.Get(civeTog.gameObject).onClick += CiveClick;
        EventTriggerListener.Get(officeTog.gameObject).onClick += OfficeClick;

        versionBtn.onClick.AddListener(() =>
        {
            PCController.pcController.checkVersion(myCheckVersionCallback);
        });
        quitBtn.onClick.AddListener(() =>
        {
            UIManger.Instance.OpenPanel<PersonAlertPanel>().alertMessage("确定要退出吗?", "取消", "确定", alertMessageCallback);
        });

        // Keeps the avatar texture set in the scene so RefreshSelfInfo can restore it when there
        // is no image URL.
        defaultTexture = selfImage.mainTexture as Texture2D;
        // Ten rows match the page size of 10 used by every personalGetCustomerClients call in this
        // class.
        CreateButtonPool(10);
        previousPage.GetComponent<Button>().onClick.AddListener(PreviousPage);
        nextPage.GetComponent<Button>().onClick.AddListener(NextPage);
        // The single-product entry starts hidden.
        singleItemBtn.gameObject.SetActive(false);
    }

    private void SetBottomBtnPos()
    {
        selfBtn.transform.localPosition = Vector3.zero;
        designBtn.transform.localPosition = new Vector3(500,0,0);
        singleItemBtn.transform.localPosition = new Vector3(-500, 0, 0);
    }

    /// <summary>
    /// Invoking the button runs its listener ClickBasicInfoBtn, so callers get the same tab switch
    /// as a user click.
    /// </summary>
    public void ClickBaic()
    {
        basicBtn.onClick.Invoke();
    }


    /// <summary>
    /// Handles a click on the first range toggle, which sends range type 1. If the toggle ended up
    /// off because it was clicked while already selected, it is forced back on and no request is
    /// sent. Otherwise the other toggle is cleared, a loading panel opens and the server call
    /// starts. RangeTypeCallBack closes the loading panel on failure, and MenuCallBack closes it
    /// after success.
    /// </summary>
    private void CiveClick(GameObject go)
    {
        if (!go.GetComponent<Toggle>().isOn)
        {
            civeTog.isOn = true;
            return;
        }

        officeTog.isOn = false;
        ZFTools.OpenLoadingPanel("正在切換，请稍后...");
        PCController.pcController.personUpdateRangeType(1, RangeTypeCallBack);
    }

    /// <summary>
    /// Mirror of CiveClick for the second toggle, sending range type 0.
    /// </summary>
    private void OfficeClick(GameObject go)
    {
        if (!go.GetComponent<Toggle>().isOn)
        {
            officeTog.isOn = true;
            return;
        }

        civeTog.isOn = false;
        ZFTools.OpenLoadingPanel("正在切換，请稍后...");
        PCController.pcController.personUpdateRangeType(0, RangeTypeCallBack);
    }

    /// <summary>
    /// 室内室外切換回調
    /// </summary>
    /// <param name="state"></param>
    /// <param name="data"></param>
    private void RangeTypeCallBack(bool state, defaultData data)
    {
        // On failure both toggles are reset to match PCController.CurrentRangeType (1 selects
        // civeTog, 0 selects officeTog), which undoes the click.
        if (!state || !data.IsOperationSuccess)
        {
            ZFTools.CloseLoadingPanel();
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(string.Format("切换失败--{0}",data.ErrorMessage), 5);
            civeTog.isOn = PCController.CurrentRangeType == 1;
            officeTog.isOn = PCController.CurrentRangeType == 0;
            return;
        }
        // On success three independent reloads start: category properties, the product category
        // list and the menu metadata. Only MenuCallBack closes the loading panel, so the category
        // replies can still arrive after it has closed.
        PCController.pcController.personGetCategory(getCategoryConfigCallback);
        PCController.pcController.personProductCategoryABCs(ZFTools.GetCustomerID(), 0, string.Empty, CategorySuccessCallBack);
        PCController.pcController.personGetClientMenuMataData(ZFTools.GetCustomerID(), MenuCallBack);
        // CurrentRangeType changes only after the server has accepted the switch. It is taken from
        // whichever toggle CiveClick or OfficeClick left on.
        PCController.CurrentRangeType = civeTog.isOn ? 1 : 0;
    }

    /// <summary>
    /// Stores the product categories returned for the new range type. A successful but empty result
    /// writes nothing and shows no message.
    /// </summary>
    private void CategorySuccessCallBack(bool state,ProductCategoryABCsReposneData data)
    {
        if (data.IsOperationSuccess)
        {
            if (data.Result.Count > 0)
            {
                PCDatabase.pcDatabase.insertProductCategoryByResponseDatas(data.Result);
            }              
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 5);
        }
    }

    /// <summary>
    /// Success here means the ActionResult.Result text is exactly Success, and the isSuceess flag
    /// is not checked. On success the category configuration is written to the local database.
    /// </summary>
    private void getCategoryConfigCallback(bool isSuceess, CategoryConfigResponseData data)
    {
        if (data.ActionResult.Result == "Success")
        {
            PCDatabase.pcDatabase.insertCategoryProperties(data.CategoryConfig);

        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ActionResult.Message,5);
        }
    }

    /// <summary>
    /// 切换室内外菜单回调
    /// </summary>
    /// <param name="state"></param>
    /// <param name="data"></param>
    private void MenuCallBack(bool state, GetClientMeunMateResponseData data)
    {
        // The whole menu response is serialized with LitJson and saved through
        // ZFTools.SaveLeftMenuTxt. The loading panel opened by CiveClick or OfficeClick is closed
        // on both branches.
        if (data.IsOperationSuccess)
        {           
            string text = LitJson.JsonMapper.ToJson(data);
            ZFTools.SaveLeftMenuTxt(text);
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("切换成功,基础数据获得成功", 1);
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 5);
        }
        ZFTools.CloseLoadingPanel();   
    }


    /// <summary>
    /// 检測新版本回调
    /// </summary>
    /// <param name="isSuceess"></param>
    /// <param name="data"></param>
    private void myCheckVersionCallback(bool isSuceess, CheckVersionReposneData data)
    {
        // Three outcomes. If a newer version is found, its download URL is kept in
        // newVersionDownloadURL and the user is asked to confirm. If none is found, a tip says so.
        // A transport or server failure shows the error message for 5 seconds.
        if (isSuceess)
        {
            if (data.IsOperationSuccess)
            {
                if (data.Result.HasFound)
                {
                    newVersionDownloadURL = data.Result.LatestAppVersionInfo.DownloadUrl;
                    UIManger.Instance.OpenPanel<PersonAlertPanel>().alertMessage("有新版本(" + data.Result.LatestAppVersionInfo.Version + ") 是否更新?",
                        "取消", "确定", checkVersionAlertMessageCallback);
                }
                else
                {
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae("当前已经是最新版本", 5);
                }
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("获取版本信息失败 : " + data.ErrorMessage, 5);
            }

        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("获取版本信息失败 : " + data.ErrorMessage, 5);
        }
    }

    /// <summary>
    /// 检测新版本回调
    /// </summary>
    /// <param name="isTrue"></param>
    void checkVersionAlertMessageCallback(bool isTrue)
    {
        // Only after confirmation, the stored download URL is handed to PCController.runCMD.
        if (isTrue)
        {
            PCController.pcController.runCMD(newVersionDownloadURL);
        }
    }

    IEnumerator downloadNewVersion()
    {
        WWW _www = new WWW(newVersionDownloadURL);
        yield return _www;
        if (string.IsNullOrEmpty(_www.error) && _www.isDone)
        {
            string _path = PCController.pcController.ReturnStreamingAssetsPath(newVersionDownloadURL);
            byte[] _bytes = _www.bytes; ;
            ShareMethods.CreateAssetsFile(_path, _bytes, _bytes.Length);
            PCController.pcController.runCMD(_path);
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("安装包下载失败,请检查您的网络!", 5);
        }
        LoadingPanel.loadingPanel.closeLoading();
    }

    /// <summary>
    /// Logout confirmation: only the confirm choice sends the device logoff request.
    /// </summary>
    void alertMessageCallback(bool isTrue)
    {
        if (isTrue == true)
        {
            PCController.pcController.PersonNewDeviceLogoff(AppIDType.YZAapp,
                NewDeviceLogoffCallback);
        }
    }

    void NewDeviceLogoffCallback(bool isSuceess, defaultAddData data)
    {
        // Both the transport flag and the server result must succeed before the panel closes and
        // UIManger switches to its logged-off display.
        if (isSuceess == true && data.IsOperationSuccess == true)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("退出成功", 1);
            Close();
            UIManger.Instance.logoffDisplayPanel(null);
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 5);
        }
    }
    /// <summary>
    /// 退出回调
    /// </summary>
    /// <param name="isSuceess"></param>
    /// <param name="data"></param>
    [System.ObsoleteAttribute("废弃的退出回调", true)]
    void deviceLogoffCallback(bool isSuceess, DeviceLogoffResponseData data)
    {
        if (isSuceess == true && data.IsOperationSuccess == true)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("退出成功", 1);
            Close();
            UIManger.Instance.OpenPanel<HomePanel>().Open();
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 5);
        }
    }

    /// <summary>
    /// 改变背景图片和文字颜色
    /// </summary>
    private void ClickCustomerBtn()
    {
        // Shows the customer list area and highlights this tab with selectColor and the selected
        // icon. It resets the settings tab to white with black text and calls Initialize to hide
        // paging and reset the search. The client fetch itself is the second listener added in
        // Init.
        clientInfoGameObject.SetActive(true);
        customMgrBtn.GetComponent<Image>().color = selectColor;
        customMgrBtn.GetComponentInChildren<Text>().color = Color.white;
        customMgrBtn.transform.Find("Image").GetComponent<Image>().sprite = selectSpriteCustom;

        basicBtn.GetComponent<Image>().color = defaultColor;

        basicBtn.GetComponentInChildren<Text>().color = Color.black;
        basicBtn.transform.Find("Image").GetComponent<Image>().sprite = defaultSpritebasic;
        basicGameObject.SetActive(false);
        Initialize();
    }

    /// <summary>
    /// 改变背景和文字颜色
    /// </summary>
    private void ClickBasicInfoBtn()
    {
        // Reverse of ClickCustomerBtn: it highlights the settings tab and shows its area.
        // SetNoRecordMsg(false) clears the no-record text and the search box.
        customMgrBtn.GetComponent<Image>().color = defaultColor;
   
        customMgrBtn.GetComponentInChildren<Text>().color = Color.black;
        customMgrBtn.transform.Find("Image").GetComponent<Image>().sprite = defaultSpritecustom;

        basicBtn.GetComponent<Image>().color = selectColor;
    
        basicBtn.GetComponentInChildren<Text>().color = Color.white;
        basicBtn.transform.Find("Image").GetComponent<Image>().sprite = selectSpritebase;

        clientInfoGameObject.SetActive(false);
        basicGameObject.SetActive(true);
        SetNoRecordMsg(NotFirstLoad: false);
    }
    /// <summary>
    /// 点击单品库按钮
    /// </summary>
    private void ClickSingleItemBtn()
    {
        // Highlights the single-product bottom button with PCController.textGreenColor and its
        // selected sprite, and resets the my button to white with black text.
        selfBtn.GetComponent<Image>().color = Color.white;
        selfBtn.GetComponentInChildren<Text>().color = Color.black;
        SelfBtnImageBg.sprite = defaultMySelfSprite;
        
        singleItemBtn.GetComponent<Image>().color = PCController.textGreenColor;
        singleItemBtn.GetComponentInChildren<Text>().color = Color.white;
        SingleBtnImageBg.sprite = selectSpriteSingle;
    }
    /// <summary>
    /// 选点击自己的按钮
    /// </summary>
    private void ClickMySelfBtn()
    {
        selfBtn.GetComponent<Image>().color = PCController.textGreenColor;
        selfBtn.GetComponentInChildren<Text>().color = Color.white;
        SelfBtnImageBg.sprite = selectMySelfSprite;

        singleItemBtn.GetComponent<Image>().color = Color.white;
        singleItemBtn.GetComponentInChildren<Text>().color = Color.black;
        SingleBtnImageBg.sprite = defaultSpriteSingle;
    }
    /// <summary>
    /// 1-based page number of the customer list, sent with each request.
    /// </summary>
    int pageIndex = 1;
    /// <summary>
    /// Filter from the last search, reused when paging; empty means no filter.
    /// </summary>
    string searchText = string.Empty;
    private void Initialize()
    {   
        // Paging buttons stay hidden until SearchCallBack knows the page count.
        previousPage.SetActive(false);
        nextPage.SetActive(false);
        pageIndex = 1;
        searchText = string.Empty;
    }

    /// <summary>
    /// 登陆数据
    /// </summary>
    /// <param name="data"></param>
    public void ReceivePersonInfo(DeviceAutoLoginResponseResultData data)
    {
        LoginData = data;
    }

    /// <summary>
    /// 登陆数据
    /// </summary>
    /// <param name="data"></param>
    public void ReceivePersonInfo(MutilDeviceLoginReponseResultData data)
    {
        NewLoginData = data;
    }

    public void ReceiveInfoData(GetCustomerInfoData data)
    {
        infoData = data;
    }

    /// <summary>
    /// Row prefab, row parent and paging buttons are public fields and must be set before Init uses
    /// them.
    /// </summary>
    public GameObject customItemPrefab;
    public Transform viewParent;
    public GameObject nextPage;
    public GameObject previousPage;
    /// <summary>
    /// 没有记录
    /// </summary>
    public Text txtNoRecords;

    private int customerNum = 0;

    /// <summary>
    /// Creates rows only from the current pool size up to count, so a second call adds only what is
    /// missing; rows are named 1 to count. Returns false and creates nothing when no prefab is
    /// assigned. Every row, old or new, ends up hidden until Refresh shows it.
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
            GameObject item = Object.Instantiate<GameObject>(customItemPrefab);
            item.name = (i + 1).ToString();
            Transform tran = item.transform;            

            // SetParent with true keeps the world transform, so rotation and scale are reset to
            // local defaults right after it.
            tran.SetParent(viewParent, true);
            tran.localEulerAngles = Vector3.zero;
            tran.localScale = Vector3.one;

            Text txt_import = tran.Find("import").GetComponent<Text>();
            Text txt_name = tran.Find("name").GetComponent<Text>();
            Text txt_phone = tran.Find("phone").GetComponent<Text>();
            Text txt_build = tran.Find("build").GetComponent<Text>();
            Text txt_type = tran.Find("type").GetComponent<Text>();
            Text txt_timer = tran.Find("timer").GetComponent<Text>();
            Button button = tran.GetComponent<Button>();
            ButtonNode node = new ButtonNode(item, button, txt_import, txt_name, txt_phone, txt_build, txt_type, txt_timer,i);
            _buttonPool.Add(node);
        }
        for (int j = 0; j < _buttonPool.Count; j++)
        {
           
            _buttonPool[j].item.SetActive(false);
        }
        
        return true;

    }

    /// <summary>
    /// Example with pageCount 3: page 1 shows only next, page 3 shows only previous, and page 2
    /// shows both. With one page or none, both stay hidden.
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

    /// <summary>
    /// Number of pages, set in SearchCallBack as the ceiling of dataCount divided by 10.
    /// </summary>
    private int pageCount { get; set; }
    public void PreviousPage()
    {
        // The post-decrement yields the old value, so from page 3 the condition holds and
        // pageIndex becomes 2. IsShowPageButton shows this button only past page 1.
        pageIndex = pageIndex-- >= 1 ? pageIndex : 1;
        PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), searchText, SearchCallBack, 10, pageIndex);
    }

    public void NextPage()
    {
        // Same pattern upward: from page 2 of 3, pageIndex becomes 3. A page already at pageCount
        // stays there.
        pageIndex = pageIndex++ >= pageCount ? pageCount : pageIndex;
        PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), searchText, SearchCallBack, 10, pageIndex);
    }
    
    /// <summary>
    /// Clients of the current page only, from the last successful search. OnCallBack indexes it
    /// with the row slot.
    /// </summary>
    private List<ClientsResponseData> Items { get; set; }

    private void SearchCallBack(bool state, GetCustomerClientsData data)
    {
        // Results are applied only while PersonHomeScene is the current scene. A successful reply
        // that arrives in another scene falls through to the else branch and shows its
        // ErrorMessage.
        if (data.IsOperationSuccess==true&&ZFTools.IsCurrentScene(Scenes.PersonHomeScene))
        {
            dataCount = data.Result.RecordCount;
            Items = data.Result.Items;
            // Dividing by 10f avoids integer division: 23 records give 2.3, rounded up to 3 pages,
            // and 0 records give 0 pages.
            pageCount = Mathf.CeilToInt(dataCount / 10f);
            Refresh();
            IsShowPageButton();
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 5);
        }

        // Runs on both branches; after a failure dataCount still holds the previous total.
        SetNoRecordMsg();
    }

    /// <summary>
    /// With the default true, the no-record text appears when the last total was 0. Passing false
    /// always clears the text and also empties the search box, as the settings tab and Close do.
    /// </summary>
    private void SetNoRecordMsg(bool NotFirstLoad= true)
    {
        if (dataCount == 0 && NotFirstLoad)
        {
            txtNoRecords.text = "目前尚无记录！";
        }
        else
        {
            txtNoRecords.text = string.Empty;
        }

        if (!NotFirstLoad)
        {
            searchInput.text = string.Empty;
        }

    }

    public override void Open()
    {
        base.Open();
        // A global tip left open by another panel is closed when this panel appears.
        if (AlertGlobalTipPanel.Instance != null )
        {
            if (AlertGlobalTipPanel.Instance.gameObject.activeSelf)
            {
                AlertGlobalTipPanel.Instance.Close();
            }
        }
        
        // Popup reminders are fetched, starting at page 1, only while UIManger reports a first
        // open.
        if (UIManger.Instance.isFirstOpen == true)
        {
            UpdateIsPopup(1);
        }
        // Invoking the buttons runs their listeners as a user click would; the customer tab click
        // resets paging and loads page one.
        selfBtn.onClick.Invoke();
        customMgrBtn.onClick.Invoke();
        civeTog.interactable = false;
        officeTog.interactable = false;
        // Waitfor shows or hides the range toggles three frames later, after this method has
        // returned.
        StartCoroutine(Waitfor());      
        civeTog.interactable = true;
        officeTog.interactable = true;

        // The name and avatar come from NewLoginData first, then infoData, then the cached login
        // JSON when both are null. Close nulls both fields, so reopening without new Receive calls
        // uses the cached JSON.
        if (NewLoginData != null)
        {
            RefreshSelfInfo(NewLoginData.ID.ToString(), NewLoginData.ImageUrl);
        }
        else if (infoData!=null)
        {
            RefreshSelfInfo(infoData.CustomerID.ToString(), infoData.ImageUrl);
        }

        if (!string.IsNullOrEmpty(ZFTools.GetLoginD3UserDataJsonStr())&&NewLoginData==null&&infoData==null)
        {
            // The cached string is parsed with LitJson into the same type as NewLoginData.
            var result = LitJson.JsonMapper.ToObject<MutilDeviceLoginReponseResultData>(ZFTools.GetLoginD3UserDataJsonStr());
            RefreshSelfInfo(result.ID.ToString(), result.ImageUrl);
        }
        
    }
    
    private IEnumerator Waitfor()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        SwitchRangeType(PCController.IsCanRange);
    }

    /// <summary>
    /// count is the total number of reminders from the last reply, and _index is the next 1-based
    /// reminder page; Close resets _index to 1.
    /// </summary>
    int count;
    int _index = 1;
    /// <summary>
    /// Reminders, their image URLs and their titles, gathered across pages in the same order. The
    /// URLs and titles are handed to ShowActivityPanel.
    /// </summary>
    List<RemindersData> remindersItem=new List<RemindersData>();
    List<string> popTextureList = new List<string>();
    List<string> popStr=new List<string>();
    /// <summary>
    /// 活动控制
    /// </summary>
    /// <param name="index"></param>
    private void UpdateIsPopup(int index)
    {
        // PCController.ActivityState becomes true once every page has been gathered, so later
        // calls skip the reminder requests.
        if (PCController.ActivityState==false)
        {
            GetReminderRequestData _reminderRequestData = new GetReminderRequestData();
            _reminderRequestData.CustomerID = ZFTools.GetCustomerID();
            _reminderRequestData.IsOnlyPopup = true;
            _reminderRequestData.IsAllArchivedIDsRequired = true;
            // PageSize 10 matches the divisor used for the page count in UpdateActivityCallBack.
            _reminderRequestData.PageSize = 10;
            PCController.pcController.personGetReminder(_reminderRequestData, index, UpdateActivityCallBack);
            
        }
        else
        {
            return;
        }
    }

    
    private void UpdateActivityCallBack(bool state,GetReminderReponseResultData data)
    {
        
        if (data.IsOperationSuccess==true)
        {
            count = data.Result.RecordCount;
            int pageCount = Mathf.CeilToInt(count / 10f);
            // Keeps requesting until _index passes the page count. Example with 13 reminders:
            // pageCount is 2, page 1 adds 10 items and page 2 adds 3, then _index becomes 3 and
            // the popup panel opens.
            if (_index <= pageCount)
            {
                // i runs over global positions starting at (_index - 1) * 10. Both branches read
                // the reply at i minus 10 * (_index - 1); for example, on page 2 position 12 reads
                // Reminders[2].
                for (int i = (_index - 1) * 10; i < (_index - 1) * 10 + data.Result.Reminders.Count; i++)
                {
                    if (i >= 10)
                    {
                        remindersItem.Add(data.Result.Reminders[System.Math.Abs(10 * (_index - 1) - i)]);
                        popTextureList.Add(data.Result.Reminders[System.Math.Abs(10 * (_index - 1) - i)].Url);
                        popStr.Add(data.Result.Reminders[System.Math.Abs(10 * (_index - 1) - i)].Title);
                    }
                    else
                    {
                        remindersItem.Add(data.Result.Reminders[i]);
                        popTextureList.Add(data.Result.Reminders[i].Url);
                        popStr.Add(data.Result.Reminders[i].Title);
                    }
                    
                }

                // Each successful page triggers the next request through UpdateIsPopup. A failed
                // reply ends the chain without setting ActivityState.
                _index++;
                UpdateIsPopup(_index);
            }
            else
            {
                PCController.ActivityState = true;               
                // With zero reminders ActivityState is still set, but no panel opens.
                if (count > 0)
                {
                    var dismissPanel = UIManger.Instance.OpenPanel<ShowActivityPanel>();
                    dismissPanel.InitTexture(popTextureList, popStr);
                    dismissPanel.Open();
                }
                
            }
        }
    }
    
    private void RefreshSelfInfo(string name, string url)
    {
        // The display name is the fixed prefix followed by the ID passed in.
        selfText.text = "喜云_" + name;
        // The avatar download runs as a coroutine, which Unity can start only on an active object.
        // Otherwise, as with an empty URL, the default texture is used.
        if (!string.IsNullOrEmpty(url) &&gameObject.activeSelf)
        {
            StartCoroutine(GetHead(url));
        }
        else
        {
            selfImage.texture = defaultTexture;
        }
    }

    /// <summary>
    /// Hierarchy path prefix of the customer list area, used in Init.
    /// </summary>
    private static string center = "Center/CustomInfoPanel/";

    private void SwitchRangeType(bool state)
    {
        // When the quit button is hidden, the toggle group is moved to its position.
        if (!quitBtn.gameObject.activeSelf) //公开版无权限操作
        {
            civeAndOfficeGame.transform.localPosition = quitBtn.transform.localPosition;
        }
        civeAndOfficeGame.SetActive(state);
        if (!state)
        {
            return;
        }
        // The toggles mirror PCController.CurrentRangeType, 1 for civeTog and 0 for officeTog;
        // when state is false they are left as they were.
        civeTog.isOn = PCController.CurrentRangeType == 1;
        officeTog.isOn = PCController.CurrentRangeType == 0;
    }

    private IEnumerator GetHead(string url)
    {
        WWW www = new WWW(url);
        yield return www;

        // After a failed download the avatar keeps whatever texture it already had.
        if(string.IsNullOrEmpty(www.error) && www.isDone)
        {
            selfImage.texture = www.texture;
        }
    }


    /// <summary>
    /// 刷新客户信息
    /// </summary>
    private void Refresh()
    {
        // Slot i shows Items[i], and the loop stops early if the scene changes during the refresh.
        // Example: page 3 of 23 records holds 3 items, so rows 0 to 2 are filled and shown and
        // rows 3 to 9 are hidden.
        if (Items != null && Items.Count > 0&&dataCount>0)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                if (!ZFTools.IsCurrentScene(Scenes.PersonHomeScene))
                {
                    return;
                }
                _buttonPool[i].import.text = Items[i].Category;
                _buttonPool[i].name.text = Items[i].Name;
                _buttonPool[i].phone.text = Items[i].PhoneNumber;
                _buttonPool[i].build.text = Items[i].HouseAddress;
                _buttonPool[i].type.text = Items[i].HouseType;
                _buttonPool[i].timer.text = Items[i].CreatedOn;
                // Assigned on every refresh because Close removes OnCallBack from each row.
                _buttonPool[i].CallBack = OnCallBack;
                _buttonPool[i].item.SetActive(true);
            }
            for (int i = Items.Count; i < _buttonPool.Count; i++)
            {
                _buttonPool[i].item.SetActive(false);
            }
        }
        // A total of zero hides every row, even if Items still holds entries.
        if (dataCount==0)
        {
            for (int i = 0; i < _buttonPool.Count; i++)
            {
                _buttonPool[i].item.SetActive(false);
            }
        }
    }

    /// <summary>
    /// ButtonNode点击回调
    /// </summary>
    /// <param name="index"></param>
    private void OnCallBack(int index)
    {
        // index is the row slot, which equals the item's position in Items for the current page.
        if (SetCusotmerDataDetailHandel!=null)
        {
            SetCusotmerDataDetailHandel(Items[index]);
        }

        // The selected client is stored as LitJson text for CustomDetailsPanel. This panel then
        // closes, which also detaches every row callback.
        string text = LitJson.JsonMapper.ToJson(Items[index]);
        ZFTools.SetCurSelectClientDataJsonStr(text);
        UIManger.Instance.OpenPanel<CustomDetailsPanel>().Open();
        Close();
    }

    /// <summary>
    /// Finds the child Image of the my button on first use and caches it.
    /// </summary>
    public Image SelfBtnImageBg
    {
        get
        {
            if (selfBtnImageBg == null)
            {
                selfBtnImageBg = selfBtn.transform.Find("Image").GetComponent<Image>();
            }

            return selfBtnImageBg;
        }
       
    }

    public Image SingleBtnImageBg
    {
        get
        {
            if (singleBtnImageBg == null)
            {
                singleBtnImageBg = singleItemBtn.transform.Find("Image").GetComponent<Image>();
            }

            return singleBtnImageBg;
        }
        
    }

    Image selfBtnImageBg;
    Image singleBtnImageBg;
    public override void Close()
    {
        // Stopping coroutines cancels a pending avatar download and a Waitfor that has not run
        // yet.
        base.Close();      
        infoData = null;
        LoginData = null;
        NewLoginData = null;
        StopAllCoroutines();
       
        if (_buttonPool != null && _buttonPool.Count > 0)
        {
            for (int i = 0; i < _buttonPool.Count; i++)
            {
                _buttonPool[i].CallBack -= OnCallBack;
            }
        }

        // Resets the reminder page so the next first-open fetch starts again at page 1.
        _index = 1;
        SetNoRecordMsg(false);
    }

    /// <summary>
    /// Background colour of the selected tab; defaultColor is white for the unselected tab.
    /// </summary>
    private Color selectColor = new Color(0.3137255f, 0.64705884f, 0.31764707f, 1f);
    private Color defaultColor = new Color(1f, 1f, 1f, 1f);
    /// <summary>
    /// 保存最新安装包下载地址
    /// </summary>
    string newVersionDownloadURL;
}

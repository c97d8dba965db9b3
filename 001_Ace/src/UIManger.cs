/*
 * Keeps one live registry of the scene's panels. On wake it collects every UIView under its
 * transform, indexes each by concrete type and calls Init once, so OpenPanel<T> can hand panels
 * out later. When the machine is online and this is the first open, Start hides all panels and
 * runs the version check and the device auto-login. The login callback stores the customer ID and
 * user JSON, sends the category, menu and logo requests, and shows PersonHomePanel. A temporary
 * design file left on disk brings up a restore prompt, and logging off clears stored login state
 * and returns to HomePanel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class UIManger : MonoBehaviour
{
    /// <summary>
    /// Filled once in Awake with every UIView below this object, inactive ones included, and walked
    /// by CloseAll.
    /// </summary>
    private UIView[] uIViews;

    /// <summary>
    /// 1.0的类型及预支体 脚本放进同一个父物体
    /// </summary>
    private Dictionary<Type, UIView> dict = new Dictionary<Type, UIView>();

    /// <summary>
    /// 静态的实例
    /// </summary>
    private static UIManger _instance;

    /// <summary>
    /// 用于外部访问UIManger
    /// </summary>
    public static UIManger Instance
    {
        // Null until the first UIManger wakes; a later duplicate destroys itself before assigning,
        // so this keeps the first instance.
        get { return _instance; }
    }

    /// <summary>
    /// 第一次加载
    /// </summary>
    public bool isFirstOpen = true;

    /// <summary>
    /// 新版本下载地址
    /// </summary>
    private string newVersionDownloadURL = string.Empty;

    /// <summary>
    /// 初始化合并管理器,开机获取实例
    /// </summary>
    void Awake()
    {
        Debug.Log("版本号：" + ZFTools.Verison);
        // A second UIManger is destroyed immediately and returns before it touches _instance or
        // dict.
        if (Instance != null)
        {
            //删除重复物体
            DestroyImmediate(this.gameObject);
            return;
        }
        //将当前对象赋值给此GameObject
        _instance = this;
        // Passing true includes inactive children, so closed panels are registered too; two views
        // of the same concrete type would make dict.Add throw and abort Awake.
        uIViews = transform.GetComponentsInChildren<UIView>(true);
        //循环类型及预制体
        for (int i = 0; i < uIViews.Length; i++)
        {
            //将类型和父物体装入数组n
            dict.Add(uIViews[i].GetType(), uIViews[i]);

            // This is the only place Init is called, so each panel's one-time setup happens here,
            // before any Start runs.
            uIViews[i].Init();
        }
        //判断客户端是否是第一次加载
        if (string.IsNullOrEmpty(ZFTools.GetDeviceID()) || ZFTools.GetDeviceID() != ZFTools.GetMyDeviceUniqueIdentifier())
        {
            // The device ID is stored again when none is saved or when it no longer matches this
            // machine's identifier.
            ZFTools.SetDeviceID();
        }
        // A customer ID of 0 means nobody is logged in, the same value logoffDisplayPanel writes,
        // so the login entry panel is shown.
        if (ZFTools.GetCustomerID() == 0)
        {
            OpenPanel<HomePanel>().Open();
        }
    }

    /// <summary>
    /// 版本回调
    /// </summary>
    /// <param name="isSuceess"></param>
    /// <param name="data"></param>
    public void myCheckVersionCallback(bool isSuceess, CheckVersionReposneData data)
    {
        // Only a transport failure shows a tip; an operation failure or no newer version leaves
        // the screen unchanged.
        if (isSuceess)
        {
            if (data.IsOperationSuccess)
            {
                if (data.Result.HasFound)
                {
                    // Kept so that checkVersionAlertMessageCallback can pass it to runCMD once the
                    // user confirms.
                    newVersionDownloadURL = data.Result.LatestAppVersionInfo.DownloadUrl;
                    // A forced upgrade puts an empty string in the cancel position and offers only
                    // the update text; otherwise both cancel and confirm texts are given.
                    if (data.Result.LatestAppVersionInfo.IsFocedUpgrade)
                    {
                        OpenPanel<PersonAlertPanel>().alertMessage("有新版本(" + data.Result.LatestAppVersionInfo.Version + ")", string.Empty, "确定更新", checkVersionAlertMessageCallback);
                    }
                    else
                    {
                        OpenPanel<PersonAlertPanel>().alertMessage("有新版本(" + data.Result.LatestAppVersionInfo.Version + ") 是否更新?", "取消", "确定", checkVersionAlertMessageCallback);
                    }
                }
            }
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 5f);
        }
    }

    /// <summary>
    /// 检查版本回调
    /// </summary>
    /// <param name="isTrue"></param>
    private void checkVersionAlertMessageCallback(bool isTrue)
    {
        // Confirm hands the stored download URL to runCMD. Declining goes through Wait because
        // checkTemporary skips while PersonAlertPanel is active, and this callback comes from that
        // panel.
        if (isTrue)
        {
            PCController.pcController.runCMD(newVersionDownloadURL);
        }
        else
        {
            StartCoroutine(Wait());
        }
    }

    /// <summary>
    /// 延迟加载临时文件
    /// </summary>
    /// <returns></returns>
    IEnumerator Wait()
    {
        // Two end-of-frame waits pass before the temporary-design check runs.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        checkTemporary();
    }

    void Start()
    {
        // Without a connection only the alert is shown, and neither the version check nor the
        // login runs.
        if (!ZFTools.IsConnectInternet())
        {
            PCController.pcController.showAlertMessage("当前没有连接网络，请联网后重新打开程序", 3f);
            return;
        }
        //判断是否存在警告面板，如果存在，则关闭
        if (AlertGlobalTipPanel.Instance != null && AlertGlobalTipPanel.Instance.gameObject.activeSelf)
        {
            AlertGlobalTipPanel.Instance.Close();
        }

        //加载界面时加载客户端数据初始化方法
        if (isFirstOpen)
        {
            // First open: every panel is hidden and the cached single-item client JSON is emptied
            // before the version check and the auto-login start. The loading panel opened here is
            // closed at the end of myNewDeviceAutoLoginCallback.
            CloseAll();
            ZFTools.SetSingleItemClientJsonStr(string.Empty);
            //版本检测
            PCController.pcController.checkVersion(myCheckVersionCallback);
            //开启Loading
            ZFTools.OpenLoadingPanel("正在登陆，请稍后....");
            PCController.pcController.personNewDeviceAutoLogin(myNewDeviceAutoLoginCallback);
        }
    }

    /// <summary>
    /// 重构自动登录回调
    /// </summary>
    /// <param name="isSuccess"></param>
    /// <param name="data"></param>
    private void myNewDeviceAutoLoginCallback(bool isSuccess, MutilDeviceLoginReponseData data)
    {
        // On success the customer ID, the serialized user data and the range type are stored
        // before the data requests go out and before PersonHomePanel receives the result.
        if (data.IsOperationSuccess)
        {
            ZFTools.SetCusotmerID(data.Result.ID);
            ZFTools.SetLoginD3UserDataJsonStr(JsonMapper.ToJson(data.Result));
            PCController.SetCurrentRangeType(data.Result);
            bool isEnd = false;
            if (isEnd)                             //判断是否过期
            {
                OpenPanel<PersonHomePanel>().ReceivePersonInfo(data.Result);
                OpenPanel<PersonHomePanel>().Open();
                OpenPanel<PersonAlertPanel>().alertMessage("\r\n试用已经过期，请联系：\r\n\r\n 400-555-0100", string.Empty, string.Empty, checkVersionAlertMessageCallback);
            }
            else
            {
                // Category config, product categories (customer ID, 0 and an empty string), menu
                // data and company logos are requested; the category callbacks write into
                // PCDatabase.
                PCController.pcController.personGetCategory(getCategoryConfigCallback);
                PCController.pcController.personProductCategoryABCs(data.Result.ID, 0, string.Empty, CategorySuccessCallBack);
                PCController.pcController.GetClientMenuData();
                PCController.pcController.personCompanyLogos(GetLogosCallBack);
                OpenPanel<PersonHomePanel>().ReceivePersonInfo(data.Result);
                OpenPanel<PersonHomePanel>().Open();
                // After the home panel opens, a restore prompt follows if a temporary design file
                // exists.
                checkTemporary();
            }
        }
        else
        {
            //为什么是0呢，因为当角色id为0的时候表示并未登陆，所以在登陆失败的时候人物ID应该清零
            if (ZFTools.GetCustomerID() != 0)
            {
                // A stored non-zero ID means a session existed, so the server's message is shown;
                // with ID 0 the login panel opens without an alert.
                logoffDisplayPanel(data.ErrorMessage);
            }
            else
            {
                logoffDisplayPanel(null);
            }
        }
        //关闭Loading
        ZFTools.CloseLoadingPanel();
    }

    /// <summary>
    /// 菜单回调
    /// </summary>
    /// <param name="state"></param>
    /// <param name="data"></param>
    private void Callback(bool state, GetClientMeunMateResponseData data)
    {
        // On success the whole response is serialized to JSON and saved through SaveLeftMenuTxt;
        // otherwise the error shows for 5 seconds.
        if (data.IsOperationSuccess)
        {
            string str = JsonMapper.ToJson(data);
            ZFTools.SaveLeftMenuTxt(str);
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 5f);
        }
    }

    /// <summary>
    /// 老的自动登录回调
    /// </summary>
    /// <param name="isSuceess"></param>
    /// <param name="data"></param>
    [Obsolete("废弃的自动登录")]
    public void myDeviceAutoLoginCallback(bool isSuceess, DeviceAutoLoginResponseData data)
    {
        // Same sequence as myNewDeviceAutoLoginCallback, but without the menu and logo requests
        // and without closing the loading panel.
        if (data.IsOperationSuccess)
        {
            ZFTools.SetCusotmerID(data.Result.ID);
            PCController.pcController.personGetCategory(getCategoryConfigCallback);
            PCController.pcController.personProductCategoryABCs(data.Result.ID, 0, string.Empty, CategorySuccessCallBack);
            ZFTools.SetLoginD3UserDataJsonStr(JsonMapper.ToJson(data.Result));
            PCController.SetCurrentRangeType(data.Result);
            OpenPanel<PersonHomePanel>().ReceivePersonInfo(data.Result);
            OpenPanel<PersonHomePanel>().Open();

            checkTemporary();
        }
        else
        {
            if (ZFTools.GetCustomerID() != 0)
            {
                logoffDisplayPanel(data.ErrorMessage);
            }
            else
            {
                logoffDisplayPanel(null);
            }
        }
    }

    /// <summary>
    /// 产品分类回调
    /// </summary>
    /// <param name="state"></param>
    /// <param name="data"></param>
    private void CategorySuccessCallBack(bool state, ProductCategoryABCsReposneData data)
    {
        // An empty result list skips the database insert.
        if (data.IsOperationSuccess)
        {
            if (data.Result.Count > 0)
            {
                PCDatabase.pcDatabase.insertProductCategoryByResponseDatas(data.Result);
            }
        }
    }

    /// <summary>
    /// 获取一些属性值
    /// </summary>
    /// <param name="isSuceess"></param>
    /// <param name="data"></param>
    private void getCategoryConfigCallback(bool isSuceess, CategoryConfigResponseData data)
    {
        // Success is recognised only by the exact string "Success"; any other value, including a
        // different letter case, skips the insert.
        if (data.ActionResult.Result == "Success")
        {
            PCDatabase.pcDatabase.insertCategoryProperties(data.CategoryConfig);
        }
    }

    /// <summary>
    /// 获取logo返回
    /// </summary>
    /// <param name="state"></param>
    /// <param name="data"></param>
    private void GetLogosCallBack(bool state, CompanyMiniLogosReponseResultData data)
    {
        // Logos download only when the call succeeded and scene index 0 is current, one coroutine
        // per company. Otherwise, even when only the scene check fails, the error message is
        // shown.
        if (state && data.IsOperationSuccess && ZFTools.IsCurrentScene(0))
        {
            for (int i = 0; i < data.Result.Count; i++)
            {
                StartCoroutine(LogosData(data.Result[i].CompanyID, data.Result[i].LogoUrl));
            }
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 5f);
        }
    }

    /// <summary>
    /// 加载logo固
    /// </summary>
    /// <param name="id"></param>
    /// <param name="url"></param>
    /// <returns></returns>
    IEnumerator LogosData(int id, string url)
    {
        // WWW yields until the request ends; the bytes reach PathWay with the company ID only when
        // no error text is set, so a failed download is dropped without a message.
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            ZFTools.PathWay(id, www.bytes);
        }
    }

    /// <summary>
    /// 修改panel 返回初始化页面
    /// </summary>
    /// <param name="message">错误信息</param>
    public void logoffDisplayPanel(string message)
    {
        // Resets the customer ID to 0 and empties the selected-client JSON, user JSON and login
        // GUID before showing the login panel.
        ZFTools.SetCusotmerID(0);
        ZFTools.SetCurSelectClientDataJsonStr(string.Empty);
        ZFTools.SetLoginD3UserDataJsonStr(string.Empty);
        ZFTools.SetLoginGUID(string.Empty);
        OpenPanel<HomePanel>().Open();
        //error有值的情况下才需要弹窗
        if (!string.IsNullOrEmpty(message))
        {
            PCController.pcController.showAlertMessage(message, 3f);
        }
    }

    /// <summary>
    /// 手动处理场景切换产生的残留问题
    /// </summary>
    /// <param name="level"></param>
    void OnLevelWasLoaded(int level)
    {
        // Only scene index 0 is handled: leftover loading and tip panels are hidden, the design
        // flags and isFirstOpen are cleared, every panel is closed and PersonHomePanel opens.
        if (level == 0)
        {
            //手动隐藏两个弹窗
            if (LoadingPanel.loadingPanel != null && LoadingPanel.loadingPanel.gameObject.activeSelf)
            {
                LoadingPanel.loadingPanel.closeLoading();
            }
            if (AlertGlobalTipPanel.Instance != null && AlertGlobalTipPanel.Instance.gameObject.activeSelf)
            {
                AlertGlobalTipPanel.Instance.Close();
            }
            PCController.backExitDesign = false;
            isFirstOpen = false;
            PCController.isDesignBtnClick = false;
            CloseAll();
            OpenPanel<PersonHomePanel>().Open();
        }
    }

    /// <summary>
    /// 打开的时候判断是否需要回撤
    /// </summary>
    private void checkTemporary()
    {
        // The prompt appears only when the file at pcTemporaryPath exists and PersonAlertPanel is
        // not already showing, so a pending alert is not overwritten.
        string path = PCController.pcController.pcTemporaryPath;
        FileInfo temporaryFile = new FileInfo(path);
        if (temporaryFile.Exists)
        {
            if (!Instance.OpenPanel<PersonAlertPanel>().gameObject.activeSelf)
            {
                Instance.OpenPanel<PersonAlertPanel>().alertMessage("是否恢复到您刚才的设计?", "取消", "确定", alertMessageCallback);
            }
        }
    }

    /// <summary>
    /// 弹窗回调
    /// </summary>
    /// <param name="isTrue"></param>
    private void alertMessageCallback(bool isTrue)
    {
        // Confirm restores through OpenTemporary, run as a coroutine on this object. Decline
        // deletes the file, so checkTemporary will not ask again.
        if (isTrue)
        {
            StartCoroutine(PCController.pcController.OpenTemporary());
        }
        else
        {
            string path = PCController.pcController.pcTemporaryPath;
            FileInfo temporaryFile = new FileInfo(path);
            if (temporaryFile.Exists)
            {
                temporaryFile.Delete();
            }
        }
    }


    /// <summary>
    /// 获取对应类型的panel
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public T OpenPanel<T>() where T : UIView
    {
        // Lookup is by exact concrete type: asking for a type not registered in Awake, or for a
        // base type, throws KeyNotFoundException. The panel is only returned, so callers still
        // call Open themselves.
        return dict[typeof(T)] as T;
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public void CloseAll()
    {
        // Calls each panel's Close override, so subclass reset logic such as clearing inputs also
        // runs.
        for (int i = 0; i < uIViews.Length; i++)
        {
            uIViews[i].Close();
        }
    }

    /// <summary>
    /// 重新清楚数据
    /// </summary>
    void OnDestroy()
    {
        // Empties the type map when this object is destroyed.
        dict.Clear();
    }
}

/*
 * Wraps every server call as a synchronous JSON POST through Request. Request adds the device ID,
 * maps the reply onto the requested response type and always hands the callback a non-null object.
 * On any connection, HTTP or parse error, that object has IsOperationSuccess false and an error
 * message. The typed methods only build request bodies, mostly with the customer ID from ZFTools.
 * Static fields carry state into scene 1: the Begin and Open methods set curHouseLayoutJson,
 * curDesignInfoDataJson and curHouseLayoutName before loading it. KeepTemporary, OpenTemporary and
 * DeleteTemporary manage one recovery file holding the unsaved design.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;

/// <summary>
/// PC端与服务器的交互: 每个请求以JSON POST到 服务器地址/api/方法名, 返回的JSON解析后交给回调(是否成功, 数据)。
/// 服务器地址取环境变量 ACE_SERVER_URL, 默认 http://127.0.0.1:5080/ 。
/// </summary>
public class PCController : MonoBehaviour
{
    /// <summary>
    /// This is set in Awake. KeepTemporary needs a live instance because it starts a coroutine on
    /// it.
    /// </summary>
    public static PCController pcController;

    /// <summary>
    /// 当前范围 1民用 0办公, 决定加载哪些类目和菜单
    /// </summary>
    public static int CurrentRangeType = 1;
    /// <summary>
    /// 是否可以切换民用/办公
    /// </summary>
    public static bool IsCanRange;
    /// <summary>
    /// 弹窗活动本次已经读取过
    /// </summary>
    public static bool ActivityState;
    public static bool backExitDesign;
    public static bool isDesignBtnClick;
    public static bool isNewBuildBtnClick;
    public static int saveStatus;
    /// <summary>
    /// 设计场景要打开的方案
    /// </summary>
    public static string curHouseLayoutJson;
    /// <summary>
    /// 设计场景要新建的户型信息(DesignHouseLayoutInfoData JSON)
    /// </summary>
    public static string curDesignInfoDataJson;
    /// <summary>
    /// 设计场景要新建的方案名称
    /// </summary>
    public static string curHouseLayoutName;
    /// <summary>
    /// The channels are given on the 0–255 scale and divided by 255 because Unity's Color takes 0–1
    /// values; for example, 80/255 is about 0.314.
    /// </summary>
    public static Color textGreenColor = new Color(80f / 255f, 165f / 255f, 81f / 255f, 1f);

    public static string ServerUrl
    {
        get
        {
            // The variable is read on every access, not cached, so a changed environment variable
            // takes effect on the next request.
            string url = Environment.GetEnvironmentVariable("ACE_SERVER_URL");
            if (string.IsNullOrEmpty(url))
            {
                url = "http://127.0.0.1:5080/";
            }
            // The URL is normalized to end with a slash so that ServerUrl + "api/" + method always
            // has a separator; a value already ending in "/" is returned unchanged.
            return url.EndsWith("/") ? url : url + "/";
        }
    }

    /// <summary>
    /// 设计中途保存的临时文件, 下次打开时询问是否恢复
    /// </summary>
    public string pcTemporaryPath
    {
        // The file sits under persistentDataPath with a fixed name, so there is at most one
        // recovery file at a time.
        get { return Path.Combine(Application.persistentDataPath, "pcTemporary.txt"); }
    }

    void Awake()
    {
        // The PCController that wakes last becomes the shared instance.
        pcController = this;
    }

    public static void SetCurrentRangeType(MutilDeviceLoginReponseResultData data)
    {
        // The two overloads copy the same two fields from the two login response types, so they
        // must change together.
        CurrentRangeType = data.RangeType;
        IsCanRange = data.IsCanRange;
    }

    public static void SetCurrentRangeType(DeviceAutoLoginResponseResultData data)
    {
        CurrentRangeType = data.RangeType;
        IsCanRange = data.IsCanRange;
    }

    #region 请求

    /// <summary>
    /// 同步发送请求(附带设备号)并回调; 连接、HTTP或JSON出错时回调 false, ErrorMessage 说明原因
    /// </summary>
    public static void Request<T>(string method, object body, Action<bool, T> callBack) where T : defaultData, new()
    {
        T data = null;
        string error = null;
        try
        {
            // An anonymous object is round-tripped through JSON text to get a mutable JsonData so
            // DeviceID can be added. A JsonData body is used as it is, so the caller's own object
            // also gains DeviceID.
            JsonData json = body as JsonData ?? JsonMapper.ToObject(JsonMapper.ToJson(body));
            json["DeviceID"] = ZFTools.GetDeviceID();
            byte[] bytes = Encoding.UTF8.GetBytes(json.ToJson());
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(ServerUrl + "api/" + method);
            request.Method = "POST";
            request.ContentType = "application/json; charset=utf-8";
            // The timeout is in milliseconds, so 20000 allows 20 seconds.
            request.Timeout = 20000;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(bytes, 0, bytes.Length);
            }
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                // The whole reply is read as UTF-8 text and mapped onto T; a reply that maps to
                // null is treated as an error just below.
                data = JsonMapper.ToObject<T>(reader.ReadToEnd());
            }
            if (data == null)
            {
                error = "empty reply";
            }
        }
        catch (WebException e)
        {
            error = e.Message;
            // An HTTP error status arrives as a WebException. When the server sent a body, it is
            // appended so that the server's own text reaches ErrorMessage.
            if (e.Response != null)
            {
                using (StreamReader reader = new StreamReader(e.Response.GetResponseStream(), Encoding.UTF8))
                {
                    error += " " + reader.ReadToEnd();
                }
            }
        }
        catch (Exception e)
        {
            // Other failures, such as JSON mapping errors or an unreachable host, take this path.
            error = e.Message;
        }
        if (error != null)
        {
            // From here data is never null: it is either the parsed reply or a Failed<T> object,
            // which is why callers read data.ErrorMessage without checking.
            data = Failed<T>(method, error);
        }
        if (callBack != null)
        {
            // The bool is true only when no error occurred. The server's own IsOperationSuccess
            // inside data is separate, so callers check both.
            callBack(error == null, data);
        }
    }

    static T Failed<T>(string method, string error) where T : defaultData, new()
    {
        T data = new T();
        data.IsOperationSuccess = false;
        // For example, method "checkVersion" with error "empty reply" gives "checkVersion 请求失败:
        // empty reply".
        data.ErrorMessage = string.Format("{0} 请求失败: {1}", method, error);
        Debug.LogWarning(data.ErrorMessage);
        return data;
    }

    /// <summary>
    /// 本地文件以 文件名+Base64内容 上传
    /// </summary>
    static JsonData FileJson(string fileName, byte[] bytes)
    {
        JsonData file = new JsonData();
        file["FileName"] = fileName;
        // The file bytes travel as Base64 text inside the JSON, which makes them about a third
        // larger.
        file["Content"] = Convert.ToBase64String(bytes);
        return file;
    }

    public void checkVersion(Action<bool, CheckVersionReposneData> callBack)
    {
        Request("checkVersion", new { Version = ZFTools.Verison }, callBack);
    }

    public void personNewDeviceAutoLogin(Action<bool, MutilDeviceLoginReponseData> callBack)
    {
        // Request still adds DeviceID to this empty body, so the device ID is the only field sent.
        Request("personNewDeviceAutoLogin", new JsonData(), callBack);
    }

    public void personDeviceSendVerifyCode(string phoneNumber, SendCodeType sendCodeType, AppIDType appIDType, Action<bool, DeviceSendPhoneVerifyCodeReposneData> callBack)
    {
        Request("personDeviceSendVerifyCode", new { PhoneNumber = phoneNumber, SendCodeType = sendCodeType.ToString(), AppIDType = appIDType.ToString() }, callBack);
    }

    /// <param name="loginType">0手机快捷登录 1带邀请码登录</param>
    public void personMultiDeviceAutoLogin(int loginType, string phoneNumber, string verifyCode, AppIDType appIDType, string invitationCode, Action<bool, MutilDeviceLoginReponseData> callBack)
    {
        Request("personMultiDeviceAutoLogin", new { LoginType = loginType, PhoneNumber = phoneNumber, VerifyCode = verifyCode, AppIDType = appIDType.ToString(), InvitationCode = invitationCode }, callBack);
    }

    public void PersonNewDeviceLogoff(AppIDType appIDType, Action<bool, defaultAddData> callBack)
    {
        Request("PersonNewDeviceLogoff", new { CustomerID = ZFTools.GetCustomerID(), AppIDType = appIDType.ToString() }, callBack);
    }

    public void personGetCategory(Action<bool, CategoryConfigResponseData> callBack)
    {
        // The explicit type argument is needed because T cannot be inferred from an untyped
        // lambda.
        Request<CategoryConfigResponseData>("personGetCategory", new { CustomerID = ZFTools.GetCustomerID() }, (ok, data) =>
        {
            // 回调只看 ActionResult
            if (data.ActionResult == null)
            {
                // Request never passes null data, so only ActionResult can be missing. A failed
                // request gets a Failure result carrying its ErrorMessage.
                data.ActionResult = new ActionResultData { Result = "Failure", Message = data.ErrorMessage };
            }
            callBack(ok, data);
        });
    }

    /// <param name="parentID">0为全部类目</param>
    public void personProductCategoryABCs(int customerID, int parentID, string keyword, Action<bool, ProductCategoryABCsReposneData> callBack)
    {
        Request("personProductCategoryABCs", new { CustomerID = customerID, ParentID = parentID, Keyword = keyword }, callBack);
    }

    /// <summary>
    /// 获取左侧菜单并保存到本地
    /// </summary>
    public void GetClientMenuData()
    {
        personGetClientMenuMataData(ZFTools.GetCustomerID(), (ok, data) =>
        {
            // Only IsOperationSuccess is checked. A failed request also arrives with it false from
            // Failed, so both server and connection failures show the alert for 5 seconds.
            if (data.IsOperationSuccess)
            {
                // The response object is serialized again before saving; the raw reply text is not
                // what gets stored.
                ZFTools.SaveLeftMenuTxt(JsonMapper.ToJson(data));
            }
            else
            {
                showAlertMessage(data.ErrorMessage, 5f);
            }
        });
    }

    public void personGetClientMenuMataData(int customerID, Action<bool, GetClientMeunMateResponseData> callBack)
    {
        Request("personGetClientMenuMataData", new { CustomerID = customerID }, callBack);
    }

    public void personCompanyLogos(Action<bool, CompanyMiniLogosReponseResultData> callBack)
    {
        Request("personCompanyLogos", new GetCompanyMiniLogosRequestData { CustomerID = ZFTools.GetCustomerID() }, callBack);
    }

    /// <param name="rangeType">1民用 0办公</param>
    public void personUpdateRangeType(int rangeType, Action<bool, defaultData> callBack)
    {
        Request("personUpdateRangeType", new { CustomerID = ZFTools.GetCustomerID(), RangeType = rangeType }, callBack);
    }

    public void personalGetCustomerClients(int customerID, string searchText, Action<bool, GetCustomerClientsData> callBack, int pageSize, int pageIndex)
    {
        Request("personalGetCustomerClients", new { CustomerID = customerID, SearchText = searchText, PageSize = pageSize, PageIndex = pageIndex }, callBack);
    }

    public void personGetCustomerInfo(int customerID, Action<bool, GetCustomerInfoReponseData> callBack)
    {
        Request("personGetCustomerInfo", new { CustomerID = customerID }, callBack);
    }

    /// <param name="files">要上传的本地图片, 请求中的Key为其文件名(不含扩展名)</param>
    public void personUpdateCustomerInfo(UpdateCustomerInfoRequestData requestData, List<string> files, Action<bool, defaultData> callBack)
    {
        // The typed request is turned into JsonData so the Files array can be added beside its
        // fields.
        JsonData body = JsonMapper.ToObject(JsonMapper.ToJson(requestData));
        body["Files"] = new JsonData();
        // Files is made an array up front so that an empty file list still sends an empty array.
        body["Files"].SetJsonType(JsonType.Array);
        try
        {
            // A null list or an unreadable file throws here. Then nothing is sent, and the
            // callback gets false with the exception message.
            foreach (string file in files)
            {
                // Each entry is named with Path.GetFileName of its path and carries the whole file
                // read into memory.
                body["Files"].Add(FileJson(Path.GetFileName(file), File.ReadAllBytes(file)));
            }
        }
        catch (Exception e)
        {
            callBack(false, Failed<defaultData>("personUpdateCustomerInfo", e.Message));
            return;
        }
        Request("personUpdateCustomerInfo", body, callBack);
    }

    public void personCreateCustomer(int customerID, ClientData clientData, Action<bool, CreateCustomResponseData> callBack)
    {
        Request("personCreateCustomer", new { CustomerID = customerID, Client = clientData }, callBack);
    }

    public void personGetReminder(GetReminderRequestData requestData, int pageIndex, Action<bool, GetReminderReponseResultData> callBack)
    {
        // The request is turned into JsonData so PageIndex can be set beside its fields; if
        // requestData already has a PageIndex, the argument overwrites it.
        JsonData body = JsonMapper.ToObject(JsonMapper.ToJson(requestData));
        body["PageIndex"] = pageIndex;
        Request("personGetReminder", body, callBack);
    }

    /// <param name="location">"省-市"</param>
    public void personalSolutionJson(string location, string communityName, int pageIndex, int pageSize, Action<bool, SolutionJsonsReponseResultData> callBack)
    {
        Request("personalSolutionJson", new { Location = location, CommunityName = communityName, PageIndex = pageIndex, PageSize = pageSize }, callBack);
    }

    /// <param name="categoryIDs">null为当前范围的全部类目</param>
    public void personCategoryMeta(int customerID, List<int> categoryIDs, Action<bool, CategoryMetaReponseData> callBack)
    {
        Request("personCategoryMeta", new { CustomerID = customerID, CategoryIDs = categoryIDs }, callBack);
    }

    /// <summary>
    /// 客户保存的方案
    /// </summary>
    public void personGetClientSolutions(string clientGUID, Action<bool, ClientSolutionsResponseData> callBack)
    {
        Request("personGetClientSolutions", new { CustomerID = ZFTools.GetCustomerID(), ClientGUID = clientGUID }, callBack);
    }

    /// <summary>
    /// 方案详情: 图片、位置、产品
    /// </summary>
    public void personGetHouseLayoutSolutionDetail(int solutionID, Action<bool, HouseLayoutSolutionDetailResponseData> callBack)
    {
        Request("personGetHouseLayoutSolutionDetail", new { CustomerID = ZFTools.GetCustomerID(), SolutionID = solutionID }, callBack);
    }

    #endregion

    #region 设计场景

    /// <summary>
    /// 恢复临时保存的设计: the design scene opens the layout kept in curHouseLayoutJson.
    /// </summary>
    public IEnumerator OpenTemporary()
    {
        isDesignBtnClick = false;
        // The recovery file must exist; File.ReadAllText throws if it does not, and then the scene
        // is never loaded.
        curHouseLayoutJson = File.ReadAllText(pcTemporaryPath);
        // 打开过的设计不再询问恢复, 再修改时重新写入
        DeleteTemporary();
        // The load waits one frame. Nothing here runs unless the caller starts this method with
        // StartCoroutine.
        yield return null;
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// This flag stops a second coroutine from starting while one is already waiting for the end of
    /// the current frame.
    /// </summary>
    bool keepingTemporary;

    /// <summary>
    /// 方案有了修改(CHouse2D_UndoAndRedo.isRecordHave2D 置为 true, 撤销或重做): 这一帧结束时, 修改已做完, 把有修改的方案写入临时文件,
    /// 程序中途结束后下次打开时询问是否恢复
    /// </summary>
    public void KeepTemporary()
    {
        // Example: three edits in one frame call this three times, but only the first starts the
        // coroutine, so the file is written once with the state after all three edits.
        if (!keepingTemporary)
        {
            keepingTemporary = true;
            StartCoroutine(KeepTemporaryAtEndOfFrame());
        }
    }

    IEnumerator KeepTemporaryAtEndOfFrame()
    {
        yield return new WaitForEndOfFrame();
        // The flag is cleared first so that any later KeepTemporary call schedules a fresh write.
        keepingTemporary = false;
        // The file is written only when the 2D record flag shows changes and a DrawRoomScript
        // exists. Otherwise nothing happens and any earlier file stays.
        if (CHouse2D_UndoAndRedo.isRecordHave2D && DrawRoomScript.drawRoomScript != null)
        {
            // 与保存交出的方案JSON一样带上精确绘图引擎的数据; 删除了的点、墙、房间和产品打开时去掉
            HouseLayoutSolutionDto design = ShareMethods.currentProgramData.Clone();
            // The engine's ToString output is stored in a string field, so the file is a single
            // JSON document holding both parts.
            design.GaiaHouseSolutionDataString = AccurateDrawCreateGObj.current.drawingEnginee.ToString();
            // WriteAllText replaces the whole file each time, so it holds only the latest state.
            File.WriteAllText(pcTemporaryPath, JsonMapper.ToJson(design));
        }
    }

    /// <summary>
    /// 方案保存了或者离开了(NewBuildPanel), 不再需要恢复
    /// </summary>
    public void DeleteTemporary()
    {
        // File.Delete does not throw when the file is already gone, so this can run after any save
        // without checking.
        File.Delete(pcTemporaryPath);
    }

    public void BeginNewDesign()
    {
        // Both design inputs are cleared, so scene 1 receives neither a layout to open nor house
        // info to build from.
        isDesignBtnClick = true;
        curHouseLayoutJson = null;
        curDesignInfoDataJson = null;
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// 选定户型后开始设计: 户型信息(DesignHouseLayoutInfoData JSON)交给设计场景, 由它建立户型或开始手绘
    /// </summary>
    public void BeginDesignByDesignHouseLayoutInfoData(string designInfoDataJson)
    {
        // Only the house info is left set, so scene 1 gets no layout or name left over from an
        // earlier call.
        curDesignInfoDataJson = designInfoDataJson;
        curHouseLayoutJson = null;
        curHouseLayoutName = null;
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// 打开保存的方案: 从服务器取得方案JSON, 设计场景打开它。另存为时方案的 SaveStatus 为1, 打开时换新的GUID, 保存为新方案。
    /// </summary>
    /// <param name="stateID">0编辑 1另存为</param>
    public void OpenExistingDesign(GetHouseLayoutSolutionDetailReponseData detail, int solutionID, int stateID)
    {
        Request<HouseLayoutSolutionJsonResponseData>("personGetHouseLayoutSolutionJson", new { CustomerID = ZFTools.GetCustomerID(), SolutionID = solutionID }, (ok, data) =>
        {
            // A failed request also has IsOperationSuccess false, so this one check covers both
            // connection and server failures. The alert shows for 3 seconds and the current scene
            // stays.
            if (!ok || !data.IsOperationSuccess)
            {
                showAlertMessage(data.ErrorMessage, 3f);
                return;
            }
            isDesignBtnClick = false;
            curDesignInfoDataJson = null;
            curHouseLayoutName = null;
            // 方案用到的产品(详情里的产品数据)存入本地数据库, 设计场景从那里读取
            if (detail != null && detail.Products != null)
            {
                // The products are stored before the scene loads so that scene 1 can read them
                // from the local database; a null detail or product list skips this step.
                PCDatabase.pcDatabase.insertProductByServiceResponseDatas(detail.Products.ConvertAll(p => p.Product));
            }
            try
            {
                JsonData solution = JsonMapper.ToObject(data.Result);
                // SaveStatus is written into the solution JSON itself: 0 for edit and 1 for
                // save-as.
                solution["SaveStatus"] = stateID;
                curHouseLayoutJson = solution.ToJson();
            }
            catch (JsonException)
            {
                // 读不了的方案照样交给设计场景, 由它提示并新建
                curHouseLayoutJson = data.Result;
            }
            SceneManager.LoadScene(1);
        });
    }

    /// <summary>
    /// 保存方案到服务器(属于客户 client, 可为 null); 成功后场景记下已保存
    /// </summary>
    public void saveHouseLayoutSolution(HouseLayoutSolutionDto solution, ClientsResponseData client)
    {
        // The whole solution is serialized into the Json field, with its GUID and name also sent
        // as separate fields. A null client sends a null ClientGUID.
        object body = new
        {
            CustomerID = ZFTools.GetCustomerID(),
            ClientGUID = client == null ? null : client.GUID,
            SolutionGUID = solution.gUID,
            Name = solution.name,
            Json = JsonMapper.ToJson(solution)
        };
        Request<defaultAddData>("personSaveHouseLayoutSolution", body, (ok, data) =>
        {
            if (ok && data.IsOperationSuccess)
            {
                // The scene is told about the save first. Then the recovery file is removed so
                // that a restart does not offer to restore work that is already saved.
                DrawRoomScript.drawRoomScript.SaveProgramDataSuccess();
                DeleteTemporary();
                showAlertMessage("保存成功", 2f);
            }
            else
            {
                showAlertMessage(data.ErrorMessage, 3f);
            }
        });
    }

    /// <summary>
    /// 产品详情(模型尺寸、贴图、价格选项), 存入本地数据库用
    /// </summary>
    public void GetProductDetailController(List<string> productIDs, Action<bool, GetProductDetailsResponseData> callBack)
    {
        Request("GetProductDetailController", new { CustomerID = ZFTools.GetCustomerID(), ProductIDs = productIDs }, callBack);
    }

    /// <summary>
    /// 产品库: 名称含 keyword 的产品(同 GetProductDetailController 的产品详情), 分页
    /// </summary>
    public void personGetProducts(string keyword, int pageIndex, int pageSize, Action<bool, GetProductDetailsResponseData> callBack)
    {
        Request("personGetProducts", new { CustomerID = ZFTools.GetCustomerID(), Keyword = keyword, PageIndex = pageIndex, PageSize = pageSize }, callBack);
    }

    /// <summary>
    /// 收藏(isFavorite)或取消收藏产品
    /// </summary>
    public void personSetProductFavorite(int productID, bool isFavorite, Action<bool, defaultAddData> callBack)
    {
        Request("personSetProductFavorite", new { CustomerID = ZFTools.GetCustomerID(), ProductID = productID, IsFavorite = isFavorite }, callBack);
    }

    /// <summary>
    /// 产品是否已收藏
    /// </summary>
    public void personGetProductFavorite(int productID, Action<bool, ProductFavoriteResponseData> callBack)
    {
        Request("personGetProductFavorite", new { CustomerID = ZFTools.GetCustomerID(), ProductID = productID }, callBack);
    }

    /// <summary>
    /// 智能房间
    /// </summary>
    public void personGetAIRooms(Action<bool, AIRoomsResponseData> callBack)
    {
        Request("personGetAIRooms", new { CustomerID = ZFTools.GetCustomerID() }, callBack);
    }

    /// <param name="fileExtension">例如 ".jpg"</param>
    public void personUploadFiles(byte[] bytes, string fileExtension, Action<bool, UploadFilesReponseData> callBack)
    {
        JsonData body = new JsonData();
        body["CustomerID"] = ZFTools.GetCustomerID();
        body["Files"] = new JsonData();
        // The GUID "N" format is 32 hex digits without hyphens, so ".jpg" gives a unique
        // 36-character name; the caller's file name is not sent.
        body["Files"].Add(FileJson(Guid.NewGuid().ToString("N") + fileExtension, bytes));
        Request("personUploadFiles", body, callBack);
    }

    /// <summary>
    /// 扫描上传的户型图, 返回扫描出的户型JSON(图片的像素坐标)
    /// </summary>
    /// <param name="serverPath">上传后的服务器路径</param>
    /// <param name="scanIndex">第几次扫描</param>
    public void personScanHouseLayoutDiagram(string serverPath, int scanIndex, Action<bool, ScanCoreHouseLayoutDiagramReponseData> callBack)
    {
        Request("personScanHouseLayoutDiagram", new { CustomerID = ZFTools.GetCustomerID(), ServerPath = serverPath, ScanIndex = scanIndex }, callBack);
    }

    #endregion

    public void showAlertMessage(string message, float time)
    {
        AlertGlobalTipPanel.Instance.ShowTipsMessgae(message, time);
    }

    /// <summary>
    /// 运行安装程序(或打开下载地址)
    /// </summary>
    public void runCMD(string command)
    {
        try
        {
            // UseShellExecute lets the system open the command with its associated handler, so
            // both a file path and a URL work. Failures are logged, not rethrown.
            Process.Start(new ProcessStartInfo(command) { UseShellExecute = true });
        }
        catch (Exception e)
        {
            Debug.LogError("runCMD " + command + " : " + e.Message);
        }
    }

    /// <summary>
    /// 下载文件在 StreamingAssets 下的保存路径
    /// </summary>
    public string ReturnStreamingAssetsPath(string url)
    {
        // Only the last segment of the URL's path is kept; host and query are dropped. A URL whose
        // path ends in /pkg/setup.exe?v=2 maps to StreamingAssets/setup.exe. A relative URL makes
        // new Uri throw.
        return Path.Combine(Application.streamingAssetsPath, Path.GetFileName(new Uri(url).LocalPath));
    }
}

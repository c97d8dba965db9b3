/*
 * Keeps session data in PlayerPrefs under fixed keys so that it outlasts a restart, and gathers
 * small helpers that panels share. The helpers cover files under Application.persistentDataPath,
 * scene checks by build index, phone and number input checks, the loading panel, and product
 * favourites through PCController callbacks. Each getter reads back only what its paired setter
 * stored under the same key string.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// 通用工具: the signed-in customer, device and selection state kept in PlayerPrefs, and small helpers
/// the panels share.
/// </summary>
public static class ZFTools
{
    /// <summary>
    /// 版本号
    /// </summary>
    public static string Verison
    {
        // Application.version is the version from the player settings, not one reported by the
        // backend.
        get { return Application.version; }
    }

    /// <summary>
    /// 输入提示的灰色
    /// </summary>
    public static Color GrayColor = new Color(0.6f, 0.6f, 0.6f, 1f);

    public static string GetDeviceID()
    {
        // Reads only what SetDeviceID stored; it never queries the device, so SetDeviceID has to
        // run on this install first.
        return PlayerPrefs.GetString("DeviceID");
    }

    /// <summary>
    /// 记录本机的设备号
    /// </summary>
    public static void SetDeviceID()
    {
        PlayerPrefs.SetString("DeviceID", GetMyDeviceUniqueIdentifier());
    }

    public static string GetMyDeviceUniqueIdentifier()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    /// <summary>
    /// 登录用户ID, 0表示未登录
    /// </summary>
    public static int GetCustomerID()
    {
        // PlayerPrefs.GetInt gives 0 for a missing key, so a fresh install reads as not logged in.
        return PlayerPrefs.GetInt("CustomerID");
    }

    public static void SetCusotmerID(int id)
    {
        // Unity writes PlayerPrefs to disk on a normal quit or on PlayerPrefs.Save, so a crash
        // soon after login can lose this value.
        PlayerPrefs.SetInt("CustomerID", id);
    }

    public static string GetLoginD3UserDataJsonStr()
    {
        return PlayerPrefs.GetString("LoginD3UserData");
    }

    public static void SetLoginD3UserDataJsonStr(string json)
    {
        PlayerPrefs.SetString("LoginD3UserData", json);
    }

    /// <summary>
    /// 当前选中的客户
    /// </summary>
    public static void SetCurSelectClientDataJsonStr(string json)
    {
        PlayerPrefs.SetString("CurSelectClientData", json);
    }

    public static string GetCurSelectClientDataJsonStr()
    {
        return PlayerPrefs.GetString("CurSelectClientData");
    }

    public static void SetLoginGUID(string guid)
    {
        PlayerPrefs.SetString("LoginGUID", guid);
    }

    public static void SetSingleItemClientJsonStr(string json)
    {
        PlayerPrefs.SetString("SingleItemClient", json);
    }

    /// <summary>
    /// 上次定位的城市
    /// </summary>
    public static string GetLocateInfo
    {
        get { return PlayerPrefs.GetString("LocateInfo"); }
    }

    public static void SetLocateInfo(string info)
    {
        PlayerPrefs.SetString("LocateInfo", info);
    }

    public static bool IsConnectInternet()
    {
        // This only tells whether some network is available, not whether the backend answers.
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public static void OpenLoadingPanel(string message)
    {
        LoadingPanel.loadingPanel.openLoading(message);
    }

    public static void CloseLoadingPanel()
    {
        LoadingPanel.loadingPanel.closeLoading();
    }

    /// <summary>
    /// 保存左侧菜单数据
    /// </summary>
    public static void SaveLeftMenuTxt(string text)
    {
        // CreateDirectory does nothing when the folder already exists, and WriteAllText replaces
        // any earlier LeftMenu.txt.
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "LeftMenu.txt"), text);
    }

    public static bool IsCurrentScene(int buildIndex)
    {
        return SceneManager.GetActiveScene().buildIndex == buildIndex;
    }

    public static bool IsCurrentScene(Scenes scene)
    {
        // The enum value is used as the build index, so PersonHomeScene only matches when it is
        // the first scene in the build settings.
        return IsCurrentScene((int)scene);
    }

    /// <summary>
    /// 保存公司logo
    /// </summary>
    public static void PathWay(int companyID, byte[] bytes)
    {
        string folder = Path.Combine(Application.persistentDataPath, "Logos");
        Directory.CreateDirectory(folder);
        // One file per company; for example, company 12 is written to Logos/12.png, replacing an
        // earlier logo.
        File.WriteAllBytes(Path.Combine(folder, companyID + ".png"), bytes);
    }

    /// <summary>
    /// 手机号码格式验证
    /// </summary>
    public static bool ValidateionPhone(string phone)
    {
        // The number must be exactly eleven digits: a 1, then 3 to 9, then nine more. For example,
        // 13000000000 passes, while 12000000000 fails on its second digit; spaces and a country
        // code never match.
        return Regex.IsMatch(phone, @"^1[3-9]\d{9}$");
    }

    public static string GetNowTime()
    {
        // The time is local, with a 24-hour clock and seconds.
        return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
    }

    /// <summary>
    /// 输入的数值是否在 min 到 max 之间
    /// </summary>
    public static bool JudgeInput(InputField input, double min, double max)
    {
        double value;
        // Both bounds are inclusive, and empty or non-numeric text gives false; with min 0 and max
        // 100, "100" passes while "100.5" and "abc" fail.
        return double.TryParse(input.text, out value) && value >= min && value <= max;
    }

    public static void DebugInfo(string message)
    {
        Debug.Log(message);
    }

    /// <summary>
    /// 收藏或取消收藏产品, 回调是否成功
    /// </summary>
    public static void SetFavrioutState(int productID, bool favriout, Action<bool> callBack)
    {
        // The callback's ok argument is ignored; success comes only from data.IsOperationSuccess.
        PCController.pcController.personSetProductFavorite(productID, favriout, (ok, data) => callBack(data.IsOperationSuccess));
    }

    /// <summary>
    /// 产品的收藏状态: 0已收藏 1未收藏 2未知
    /// </summary>
    public static void GetProductFavrioutState(string productID, Action<int> callBack)
    {
        int id;
        // An ID that is not an integer answers 2 at once, with no request; for example, "12a"
        // gives 2.
        if (!int.TryParse(productID, out id))
        {
            callBack(2);
            return;
        }
        // A failed call gives 2; otherwise a true Result gives 0 and a false one gives 1.
        PCController.pcController.personGetProductFavorite(id, (ok, data) => callBack(!data.IsOperationSuccess ? 2 : data.Result ? 0 : 1));
    }

    /// <summary>
    /// 隐藏3D视图的标注线
    /// </summary>
    public static void HideMarkLine()
    {
    }
}

/// <summary>
/// 场景
/// </summary>
public enum Scenes
{
    PersonHomeScene = 0
}

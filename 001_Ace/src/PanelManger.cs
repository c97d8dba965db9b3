/*
 * Serves as the phone UI root: Awake keeps the component in static fields, LoadPanel puts
 * Resources prefabs under it, and CombineInfo hands layout choices to the design scene as LitJson
 * text. The public instance methods only forward native-side calls to MobileDrawWay and
 * MobileSearchTypePanel. GetRoot, and therefore LoadPanel, needs Awake to have run first.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 手机端界面的根: 面板预设加载到它下面。原生端的消息(定位结果、打开选择画法)按名称发到这里。
/// </summary>
[RequireComponent(typeof(CanvasScaler))]
public class PanelManger : MonoBehaviour
{
    /// <summary>
    /// Null until Awake runs, and GetRoot dereferences it.
    /// </summary>
    static PanelManger instance;
    public static CanvasScaler scaler;
    /// <summary>
    /// 点在UGUI上时为所点的界面名称, 此时场景不响应这次点击
    /// </summary>
    public static string IsClickOnUGUI;

    void Awake()
    {
        instance = this;
        scaler = GetComponent<CanvasScaler>();
    }

    public static GameObject GetRoot()
    {
        return instance.gameObject;
    }

    /// <summary>
    /// 从 Resources 加载面板预设到根下, 以预设名命名
    /// </summary>
    public static GameObject LoadPanel(string path)
    {
        GameObject panel = Instantiate(Resources.Load<GameObject>(path), GetRoot().transform);
        // Keeps the text after the last '/', so "UI/ProductListPanel" becomes "ProductListPanel".
        // With no '/', LastIndexOf gives -1 and the whole path is kept.
        panel.name = path.Substring(path.LastIndexOf('/') + 1);
        return panel;
    }

    /// <summary>
    /// 组合户型信息交给设计
    /// </summary>
    /// <param name="provideVersion">1手绘 2快速设计</param>
    /// <param name="mobileSelectDrawType">选择的房型, -1为没有选择</param>
    public static void CombineInfo(int provideVersion, string scanningJsonUrl, int mobileSelectDrawType, string scanningID)
    {
        DesignHouseLayoutInfoData infoData = new DesignHouseLayoutInfoData
        {
            ProvideVersion = provideVersion,
            mobileSelectDrawType = mobileSelectDrawType,
            ScanningJsonUrl = scanningJsonUrl,
            ScanningID = scanningID
        };
        CSencesController.Instance.uiSelectDesignHouseLayoutInfo(JsonMapper.ToJson(infoData));
    }

    /// <summary>
    /// 原生端: 打开选择画法
    /// </summary>
    public void OpenDrawWay()
    {
        MobileDrawWay.Open();
    }

    /// <summary>
    /// 原生端: 定位结果(ReturnMobileLocationData JSON)
    /// </summary>
    public void GeteLocalPos(string json)
    {
        MobileSearchTypePanel.GeteLocalPos(json);
    }
}

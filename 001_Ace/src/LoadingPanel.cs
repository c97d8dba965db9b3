using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 加载提示: starts hidden and survives scene loads, like AlertGlobalTipPanel.
/// </summary>
public class LoadingPanel : MonoBehaviour
{
    public static LoadingPanel loadingPanel;
    public Text text;
    /// <summary>
    /// 加载完成后回到2D视图
    /// </summary>
    public bool BackTo2D;

    void Awake()
    {
        loadingPanel = this;
        DontDestroyOnLoad(this.gameObject);
        this.gameObject.SetActive(false);
    }

    public void openLoading(string message = "")
    {
        this.gameObject.SetActive(true);
        text.text = message;
    }

    /// <summary>
    /// 显示加载进度
    /// </summary>
    public void ShowProgress(string value)
    {
        text.text = value;
    }

    public void closeLoading()
    {
        this.gameObject.SetActive(false);
    }
}

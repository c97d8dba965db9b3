using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 加载提示: starts hidden and survives scene loads, like AlertGlobalTipPanel.
/// </summary>
public class LoadingPanel : MonoBehaviour
{
    public static LoadingPanel loadingPanel;
    public Text text;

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

    public void closeLoading()
    {
        this.gameObject.SetActive(false);
    }
}

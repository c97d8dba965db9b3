/*
 * Shows the mobile panel for choosing how to start a design. The panel is loaded through
 * PanelManger.LoadPanel on the first Open and only reactivated after that. Every button hides the
 * panel first. It then returns to the iOS view, starts a design through PanelManger.CombineInfo
 * with mode 1 or 2, or opens MobileSearchTypePanel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 手机端选择画法: 快速设计、手绘, 或按小区查询户型。面板只建一次, 之后只是重新显示。
/// </summary>
public class MobileDrawWay
{
    private static string path = "Mobile/MobileDrawWay";
    private static GameObject panel;

    public static void Open()
    {
        // Init runs only while panel is null, so each listener is attached once; attaching them
        // again would make every click fire twice.
        if (panel == null)
        {
            Init();
        }
        panel.SetActive(true);
    }

    private static void Init()
    {
        panel = PanelManger.LoadPanel(path);
        panel.transform.Find("closeBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            Close();
            CUserInterface.fnBackToIosView();
        });
        panel.transform.Find("autoBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            Close();
            PanelManger.CombineInfo(2, null, -1, null);
        });
        panel.transform.Find("freeBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            Close();
            PanelManger.CombineInfo(1, null, -1, null);
        });
        panel.transform.Find("searchBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            Close();
            MobileSearchTypePanel.Open();
        });
    }

    public static void Close()
    {
        // Close assumes Open has already run, because panel stays null until then.
        panel.SetActive(false);
    }
}

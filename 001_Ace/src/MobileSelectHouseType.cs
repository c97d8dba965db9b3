/*
 * Shows the panel offered when no layout is found. Its close button hides the panel and returns to
 * the layout search or to the drawing-method panel, depending on the argument of the latest Open.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 手机端选择房型(没有找到户型时): 返回到户型查询或选择画法。面板只建一次, 之后只是重新显示。
/// </summary>
public class MobileSelectHouseType
{
    private static string path = "Mobile/MobileSelectHouseType";
    private static GameObject panel;
    private static bool fromSearch;

    /// <param name="isFromSearch">从户型查询结果打开, 返回时回到户型查询</param>
    public static void Open(bool isFromSearch)
    {
        // This is kept in a static field because the close listener is added only once and reads
        // fromSearch at click time, so each Open's argument decides where closing returns.
        fromSearch = isFromSearch;
        if (panel == null)
        {
            panel = PanelManger.LoadPanel(path);
            panel.transform.Find("closeBtn").GetComponent<Button>().onClick.AddListener(() =>
            {
                panel.SetActive(false);
                if (fromSearch)
                {
                    MobileSearchTypePanel.Open();
                }
                else
                {
                    MobileDrawWay.Open();
                }
            });
        }
        panel.SetActive(true);
    }
}

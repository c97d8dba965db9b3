/*
 * Starts hand-drawing a border line by clearing away the top bar and left menu and opening the
 * drawing panel; its close button only closes itself.
 */
using UnityEngine.UI;

/// <summary>
/// 开始手绘波打线时的弹窗(提示点地面取点): 打开时收起顶栏与左侧菜单, 打开画波打线的 ClickShowBoDaXianPanel; 取第一个点后关闭; 关闭按钮关闭它。
/// </summary>
public class ClickCreateBoDaXianPanel : UIBase
{
    public Button closeBtn;

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
    }

    public override void Open(string json)
    {
        base.Open(json);
        UIBaseManger.GetWindow<TopOpratePanel>().Close();
        UIBaseManger.GetWindow<LeftMenuManger>().Close();
        // Opens the panel that holds the finish and cancel buttons for the line.
        UIBaseManger.GetWindow<ClickShowBoDaXianPanel>().Open(string.Empty);
    }
}

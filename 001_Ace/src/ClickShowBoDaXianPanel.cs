/*
 * Finishes or cancels hand-drawing a border line through fnEndHandBoDaXian, and closes the start
 * hint whenever it closes.
 */
using UnityEngine.UI;

/// <summary>
/// 手绘波打线中显示的弹窗: 完成按钮闭合已取的点画完, 关闭按钮取消; 画完时关闭(连同开始时的提示)。
/// </summary>
public class ClickShowBoDaXianPanel : UIBase
{
    public Button completeBtn;
    public Button closeBtn;

    public override void Init()
    {
        completeBtn.onClick.AddListener(() =>
        {
            // "1" closes the picked points into a finished line; the button does not close the
            // panel itself.
            CUserInterface.userInterface.fnEndHandBoDaXian("1");
        });
        closeBtn.onClick.AddListener(() =>
        {
            // "0" cancels the drawing.
            CUserInterface.userInterface.fnEndHandBoDaXian("0");
        });
    }

    public override void Close()
    {
        base.Close();
        // Also closes the start hint; that panel does not override Close, so the calls cannot
        // loop.
        UIBaseManger.GetWindow<ClickCreateBoDaXianPanel>().Close();
    }
}

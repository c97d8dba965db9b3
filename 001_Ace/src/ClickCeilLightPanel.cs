/*
 * Popup shown for a clicked ceiling light strip in 3D; its only action is closing.
 */
using UnityEngine.UI;

/// <summary>
/// 3D视图点击吊顶灯带的弹窗, 打开时给出灯带的JSON; 关闭按钮关闭它。
/// </summary>
public class ClickCeilLightPanel : UIBase
{
    public Button closeBtn;

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
    }
}

/*
 * Popup showing measurement data; its only action is closing.
 */
using UnityEngine.UI;

/// <summary>
/// 测量数据的弹窗, 打开时给出测量的JSON; 关闭按钮关闭它。
/// </summary>
public class ClickMeasurPanel : UIBase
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

/*
 * Popup shown for a clicked tile layout in 3D; its only action is closing.
 */
using UnityEngine.UI;

/// <summary>
/// 3D视图点击瓷砖铺贴的弹窗, 打开时给出瓷砖的JSON; 关闭按钮关闭它。
/// </summary>
public class CiZhuanViewMessagePanel : UIBase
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

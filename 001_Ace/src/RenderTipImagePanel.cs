/*
 * Init wires only the close button; opening and closing come from UIBase.
 */
using UnityEngine.UI;

/// <summary>
/// 云渲染剩余点数为0时的提示弹窗, 打开时给出剩余点数; 关闭按钮关闭它。
/// </summary>
public class RenderTipImagePanel : UIBase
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

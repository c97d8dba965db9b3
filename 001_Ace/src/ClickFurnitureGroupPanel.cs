using UnityEngine.UI;

/// <summary>
/// 点击家具组合的弹窗(2D/3D), 打开时给出 DoubleClickProduct JSON; 关闭按钮关闭它。
/// </summary>
public class ClickFurnitureGroupPanel : UIBase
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

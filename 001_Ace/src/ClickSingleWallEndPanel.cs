using UnityEngine.UI;

/// <summary>
/// 画完一面墙后的墙体设置弹窗(厚度、长度、角度), 打开时给出 ChangeType JSON; 关闭按钮关闭它。
/// </summary>
public class ClickSingleWallEndPanel : UIBase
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

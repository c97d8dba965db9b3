using UnityEngine.UI;

/// <summary>
/// 2D视图点击门窗的弹窗, 打开时给出 ChangeType JSON; 关闭按钮关闭它。
/// </summary>
public class ClickDoorPanel : UIBase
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

using UnityEngine.UI;

/// <summary>
/// 双击吊顶分区后的修改弹窗, 打开时给出分区的JSON; 关闭按钮关闭它。
/// </summary>
public class ClickCeilModifyPanel : UIBase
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

using UnityEngine.UI;

/// <summary>
/// 删除波打线的弹窗; 关闭按钮关闭它。
/// </summary>
public class ClickDeleteBDXPanel : UIBase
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

using UnityEngine.UI;

/// <summary>
/// 波打线显示的弹窗, 手绘波打线完成时关闭; 关闭按钮关闭它。
/// </summary>
public class ClickShowBoDaXianPanel : UIBase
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

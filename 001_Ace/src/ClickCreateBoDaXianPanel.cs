using UnityEngine.UI;

/// <summary>
/// 开始手绘波打线时的弹窗; 关闭按钮关闭它。
/// </summary>
public class ClickCreateBoDaXianPanel : UIBase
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

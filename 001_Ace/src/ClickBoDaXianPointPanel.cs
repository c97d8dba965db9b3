using UnityEngine.UI;

/// <summary>
/// 手绘波打线取点时的弹窗, 打开时给出点的信息; 关闭按钮关闭它。
/// </summary>
public class ClickBoDaXianPointPanel : UIBase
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

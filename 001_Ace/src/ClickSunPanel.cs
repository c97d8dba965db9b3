using UnityEngine.UI;

/// <summary>
/// 3D视图点击太阳: 太阳光设置弹窗, 打开时给出太阳的JSON; 关闭按钮关闭它。
/// </summary>
public class ClickSunPanel : UIBase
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

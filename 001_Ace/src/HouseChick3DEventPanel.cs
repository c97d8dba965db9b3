using UnityEngine.UI;

/// <summary>
/// 3D视图点击单个家具的弹窗, 打开时给出 DoubleClickProduct JSON; 关闭按钮关闭它。
/// </summary>
public class HouseChick3DEventPanel : UIBase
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

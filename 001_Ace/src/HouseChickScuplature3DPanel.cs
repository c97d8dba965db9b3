/*
 * A UIBase panel whose Init hooks the close button up to Close, and it has no other setup.
 */
using UnityEngine.UI;

/// <summary>
/// 3D视图点击雕塑(造型墙)的弹窗, 打开时给出造型的JSON; 关闭按钮关闭它。
/// </summary>
public class HouseChickScuplature3DPanel : UIBase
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

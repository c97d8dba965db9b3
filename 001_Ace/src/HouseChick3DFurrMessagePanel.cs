/*
 * A UIBase panel whose Init wires the close button to Close; nothing else is set up in this file.
 */
using UnityEngine.UI;

/// <summary>
/// 3D视图点击吊顶造型的弹窗, 打开时给出造型的JSON; 关闭按钮关闭它。
/// </summary>
public class HouseChick3DFurrMessagePanel : UIBase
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

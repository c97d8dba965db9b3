/*
 * A UIBase panel whose Init makes the close button call Close; the panel defines nothing beyond
 * that.
 */
using UnityEngine.UI;

/// <summary>
/// 3D视图点击墙饰的弹窗, 打开时给出墙饰的JSON; 关闭按钮关闭它。
/// </summary>
public class HouseChickWallDecorMessagePanel : UIBase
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

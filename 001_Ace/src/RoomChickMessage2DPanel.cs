using UnityEngine.UI;

/// <summary>
/// 2D视图点击房间的弹窗, 打开时给出房间的JSON; 关闭按钮关闭它。
/// </summary>
public class RoomChickMessage2DPanel : UIBase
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

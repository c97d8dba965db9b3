using UnityEngine.UI;

/// <summary>
/// 画完房间(矩形房间或闭合的墙)后的房间设置弹窗, 打开时给出房间的JSON(可为空); 关闭按钮关闭它。
/// </summary>
public class SaveRoomPanel : UIBase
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

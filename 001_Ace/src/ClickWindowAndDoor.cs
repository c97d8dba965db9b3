using UnityEngine.UI;

/// <summary>
/// 2D视图点击墙体的弹窗, 打开时给出 ChangeType JSON(methodType "ClickWall"); 关闭按钮关闭它。
/// </summary>
public class ClickWindowAndDoor : UIBase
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

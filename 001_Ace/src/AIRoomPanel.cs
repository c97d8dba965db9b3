using UnityEngine.UI;

/// <summary>
/// 智能房间(左侧菜单): 智能摆放后显示未使用的产品(UnityToPC.ReturnData); 关闭按钮关闭它。
/// </summary>
public class AIRoomPanel : UIBase
{
    public Button closeBtn;

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
    }

    /// <summary>
    /// 显示未使用的产品
    /// </summary>
    public void ShowUsedPanel()
    {
    }
}

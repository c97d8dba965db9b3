/*
 * Asks for deletion of a selected border line, sending the delete to CUserInterface before
 * closing.
 */
using UnityEngine.UI;

/// <summary>
/// 选中波打线(双击)时的删除弹窗: 删除按钮删除它; 关闭按钮关闭它。
/// </summary>
public class ClickDeleteBDXPanel : UIBase
{
    public Button delBtn;
    public Button closeBtn;

    public override void Init()
    {
        delBtn.onClick.AddListener(() =>
        {
            CUserInterface.userInterface.fnDeleteBoDaXian();
            Close();
        });
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
    }
}

/*
 * Popup shown for a double-clicked inlay; its only action is closing.
 */
using UnityEngine.UI;

/// <summary>
/// 双击拼花的弹窗, 打开时给出拼花的JSON; 关闭按钮关闭它。
/// </summary>
public class Click3DPinHuaPanel : UIBase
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

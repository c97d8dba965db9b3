/*
 * Popup shown for a clicked opening in 3D; its only action is closing.
 */
using UnityEngine.UI;

/// <summary>
/// 3D视图点击垭口的弹窗, 打开时给出垭口的JSON; 关闭按钮关闭它。
/// </summary>
public class Click3DHolePanel : UIBase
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

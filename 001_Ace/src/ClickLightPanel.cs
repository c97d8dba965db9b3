/*
 * Settings popup for a clicked 3D light other than types 201 and 203; its only action is closing.
 */
using UnityEngine.UI;

/// <summary>
/// 3D视图点击灯光(201、203以外)的设置弹窗, 打开时给出灯光的JSON; 关闭按钮关闭它。
/// </summary>
public class ClickLightPanel : UIBase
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

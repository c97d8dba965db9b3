/*
 * Popup panel closed by its button; opening it marks ceiling partition drawing as active through
 * DrawState.
 */
using UnityEngine.UI;

/// <summary>
/// 双击吊顶进入吊顶分区绘制时的弹窗; 关闭按钮关闭它。
/// </summary>
public class ClickDrawCeilPanel : UIBase
{
    public Button closeBtn;

    /// <summary>
    /// 是否正在绘制吊顶分区, 绘制结束时为 false
    /// </summary>
    public bool DrawState { get; set; }

    public override void Init()
    {
        // Init must run before the button works; each further call adds one more listener.
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
    }

    public override void Open(string json)
    {
        base.Open(json);
        DrawState = true;
    }
}

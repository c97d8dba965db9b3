/*
 * Init stores the panel in the static Instance so other code can read IsRender; Instance stays
 * null until Init runs.
 */
using UnityEngine.UI;

/// <summary>
/// 房间风格和类型; 记录是否有渲染图未完成。关闭按钮关闭它。
/// </summary>
public class RoomStyleAndType : UIBase
{
    public static RoomStyleAndType Instance;

    public Button closeBtn;

    /// <summary>
    /// 是否有渲染图未完成
    /// </summary>
    public bool IsRender { get; set; }

    public override void Init()
    {
        Instance = this;
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
    }
}

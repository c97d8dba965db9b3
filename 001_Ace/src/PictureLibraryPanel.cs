using UnityEngine.UI;

/// <summary>
/// 照片库: 打开时给出照片库的JSON; 关闭按钮关闭它。
/// </summary>
public class PictureLibraryPanel : UIBase
{
    public Button closeBtn;

    /// <summary>
    /// 正在查看的云端全景图
    /// </summary>
    public string CloudPanorama { get; set; }

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
    }
}

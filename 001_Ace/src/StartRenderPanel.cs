using UnityEngine.UI;

/// <summary>
/// 云渲染: 是否可以渲染, 正在渲染的图片及其进度; 关闭按钮关闭它。
/// </summary>
public class StartRenderPanel : UIBase
{
    public Button closeBtn;

    /// <summary>
    /// 剩余渲染点数不为0时可以渲染
    /// </summary>
    public bool RenderState { get; set; }

    /// <summary>
    /// 正在渲染的图片GUID
    /// </summary>
    public string tempGUID;

    public int CloudRenderID { get; private set; }
    public int CloudRenderProgress { get; private set; }

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
    }

    /// <summary>
    /// 继续查询未完成的渲染
    /// </summary>
    public void starGetRenderingStatus(int cloudRenderID, int cloudRenderProgress)
    {
        CloudRenderID = cloudRenderID;
        CloudRenderProgress = cloudRenderProgress;
    }

    /// <summary>
    /// 清除渲染
    /// </summary>
    public void CloseRender()
    {
        tempGUID = null;
        Close();
    }
}

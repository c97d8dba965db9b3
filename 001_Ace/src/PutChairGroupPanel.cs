using UnityEngine.UI;

/// <summary>
/// 点击椅子组合(桌椅围合)的弹窗, 2D或3D视图中打开, 打开时给出 DoubleClickProduct JSON; 关闭按钮关闭它。
/// </summary>
public class PutChairGroupPanel : UIBase
{
    public Button closeBtn;

    /// <summary>
    /// 是否在3D视图中打开, Open 之前设置
    /// </summary>
    public bool Is3D { get; set; }

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
    }
}

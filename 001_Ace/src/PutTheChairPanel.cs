using UnityEngine.UI;

/// <summary>
/// 桌子四周摆放椅子: 当前桌子的围合数据; 关闭按钮关闭它。
/// </summary>
public class PutTheChairPanel : UIBase
{
    public Button closeBtn;

    /// <summary>
    /// 当前桌子的围合数据
    /// </summary>
    public AroundData Dto { get; set; }

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
    }
}

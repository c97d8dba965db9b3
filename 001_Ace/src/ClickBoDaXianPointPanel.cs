/*
 * Popup shown while hand-drawing a border line, once points are being picked; its only action is
 * closing.
 */
using UnityEngine.UI;

/// <summary>
/// 手绘波打线取点时的弹窗, 打开时给出已取的点数(开始时的提示随之关闭); 关闭按钮关闭它。
/// </summary>
public class ClickBoDaXianPointPanel : UIBase
{
    public Button closeBtn;

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
    }

    public override void Open(string json)
    {
        base.Open(json);
        // Opening this panel closes the start hint panel, so only one of the two is shown.
        UIBaseManger.GetWindow<ClickCreateBoDaXianPanel>().Close();
    }
}

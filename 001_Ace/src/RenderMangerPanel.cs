using UnityEngine.UI;

/// <summary>
/// 渲染任务, opened from the basic settings; its buy button shows the render packages (BuyRenderPanel).
/// </summary>
public class RenderMangerPanel : UIView
{
    public Button closeBtn;
    public Button buyBtn;

    public override void Init()
    {
        closeBtn.onClick.AddListener(() => { Close(); });
        buyBtn.onClick.AddListener(() => { UIManger.Instance.OpenPanel<BuyRenderPanel>().Open(); });
    }
}

using UnityEngine.UI;

/// <summary>
/// 设计场景的选择客户弹窗: its create button opens CreateDesignCustomerPanel, which comes back here.
/// </summary>
public class SelectCutomerPanel : UIBase
{
    public Button createBtn;

    public override void Init()
    {
        createBtn.onClick.AddListener(() =>
        {
            Close();
            UIBaseManger.GetWindow<CreateDesignCustomerPanel>().Open(string.Empty);
        });
    }
}

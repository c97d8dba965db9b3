using UnityEngine.UI;

/// <summary>
/// 报价单: 打开前 JsonValue 给出打印数据; 关闭按钮关闭它。
/// </summary>
public class QuotationOrderPanel : UIBase
{
    public static QuotationOrderPanel Instance;

    public Button closeBtn;

    /// <summary>
    /// 订单, 没有订单时为 null
    /// </summary>
    public OrdersData Order { get; private set; }

    public override void Init()
    {
        Instance = this;
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
    }

    public void Open(OrdersData order)
    {
        Order = order;
        gameObject.SetActive(true);
    }
}

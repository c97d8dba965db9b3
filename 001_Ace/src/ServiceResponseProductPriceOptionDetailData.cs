/// <summary>
/// 产品的一个价格选项 (PriceOptionButtonNode 所表示的): 选项(贴图)的标题
/// </summary>
public class ServiceResponseProductPriceOptionDetailData
{
    public string Title { get; set; }
}

/// <summary>
/// 产品的一个价格选项 (PriceOptionButtonNode 所表示的); no caller reads a member of it yet.
/// </summary>
public class ServiceResponseProductPriceOptionDetailData
{
}

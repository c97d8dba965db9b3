using System.Collections.Generic;

/// <summary>
/// 单品库: the products of the chosen filter.
/// </summary>
public class ShowSingleProduct : UIView
{
    public void ShowFilterData(string style, string brand, string material, double fromPrice, double toPrice, int priceOrder, List<ExtraValue> extraData, string tabName, string optionName)
    {
    }
}

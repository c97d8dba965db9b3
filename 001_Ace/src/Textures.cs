/*
 * Carries bulk texture-swap data: Textures names one price-option title with the IDs and count of
 * the products using it, ProductTitleData lists such entries, and ProductPriceOptionDetails pairs
 * one title with one product ID.
 */
using System.Collections.Generic;

/// <summary>
/// 批量换贴图：房间里多个产品共用的贴图（价格选项标题）及使用它的产品
/// </summary>
public class Textures
{
    public string title { get; set; }
    public int titleCount { get; set; }
    public List<string> productIDs { get; set; }
    public int productCount { get; set; }
}

/// <summary>
/// 发给壳的可批量换的贴图
/// </summary>
public class ProductTitleData
{
    public List<Textures> textures { get; set; }
}

/// <summary>
/// 产品的价格选项（贴图），本地产品库读取
/// </summary>
public class ProductPriceOptionDetails
{
    public string Title { get; set; }
    public int productID { get; set; }
}

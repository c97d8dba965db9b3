/*
 * Describes products as stored in the local library. A product holds its category, price fields,
 * image URLs and a list of models, and each model holds sizes and a list of textures, while
 * ProductModelSubGroups carries per-submodel shader data. ProductsExtensions adds a null-tolerant
 * lookup over a dictionary keyed by product ID.
 */
using System.Collections.Generic;

/// <summary>
/// 产品（本地产品库里的一条产品及其模型）
/// </summary>
public class Products
{
    public string ID { get; set; }
    public string Name { get; set; }
    public int CategoryID { get; set; }
    /// <summary>
    /// 产品分类
    /// </summary>
    public ProduceSortList proSort { get; set; }
    public double DefaultFinallyPrice { get; set; }
    public int DefaultPriceID { get; set; }
    /// <summary>
    /// 2D平面图图片
    /// </summary>
    public string ButtonImageUrl { get; set; }
    public string SmallImageURL { get; set; }
    public bool isMiniVersion { get; set; }
    /// <summary>
    /// 材质产品: 0 家具, 1 墙地顶贴图, 2 腰线, 3 踢脚线/顶角线
    /// </summary>
    public int isMaterial { get; set; }
    /// <summary>
    /// Not initialised, so it stays null unless set.
    /// </summary>
    public List<ProductModels> ModelList { get; set; }
}

/// <summary>
/// 产品的模型：模型尺寸和产品尺寸，以及模型的贴图
/// </summary>
public class ProductModels
{
    public string ID { get; set; }
    public int Length { get; set; }
    public int Weight { get; set; }
    public int Height { get; set; }
    public int ProductLength { get; set; }
    public int ProductWeight { get; set; }
    public int ProductHeight { get; set; }
    public List<ProductModelTextures> ModelMakeUPList { get; set; }
}

/// <summary>
/// 模型的贴图
/// </summary>
public class ProductModelTextures
{
    public string ID { get; set; }
}

/// <summary>
/// 模型的子模型（按名字匹配）及其着色器资源
/// </summary>
public class ProductModelSubGroups
{
    public string Code { get; set; }
    public string ShaderUrl { get; set; }
    public int ShaderFileResourceSize { get; set; }
}

public static class ProductsExtensions
{
    /// <summary>
    /// 按产品ID取产品，没有（或ID为空）则为null
    /// </summary>
    public static Products GetProductDto(this Dictionary<string, Products> dic, string id)
    {
        Products product;
        // Checking id first avoids Dictionary's ArgumentNullException on a null key. A missing ID
        // also gives null rather than throwing, so callers must check the result.
        return id != null && dic.TryGetValue(id, out product) ? product : null;
    }
}

/*
 * Data classes for service responses about category configuration, category lists, client menus,
 * single-product filter options and product details. They carry no logic. LitJson maps JSON keys
 * to these property names as they stand, so renaming a property, including spellings such as
 * PriceRangs or Reponse, changes which key it is read from. Most response types derive from
 * defaultAddData and wrap their payload in a Result or similar property, and nested lists tie
 * their items to a category through CategoryID.
 */
using System.Collections.Generic;

#region 类目配置、类目、左侧菜单

/// <summary>
/// Status pair from the service; Message is a separate text field next to Result.
/// </summary>
public class ActionResultData
{
    /// <summary>
    /// "Success" 或 "Failure"
    /// </summary>
    public string Result { get; set; }
    public string Message { get; set; }
}

public class CategoryConfigResponseData : defaultAddData
{
    public ActionResultData ActionResult { get; set; }
    /// <summary>
    /// A flat list for all categories; group it by CategoryPropertyData.CategoryID to get one
    /// category's settings.
    /// </summary>
    public List<CategoryPropertyData> CategoryConfig { get; set; }
}

/// <summary>
/// 类目的一项属性
/// </summary>
public class CategoryPropertyData
{
    public int CategoryID { get; set; }
    public string Name { get; set; }
    public string Value { get; set; }
}

public class ProductCategoryABCsReposneData : defaultAddData
{
    /// <summary>
    /// Result holds every category in one flat list; ParentID on each item is the only link between
    /// them.
    /// </summary>
    public List<ProductCategoryData> Result { get; set; }
}

public class ProductCategoryData
{
    public int ID { get; set; }
    public int ParentID { get; set; }
    public string Name { get; set; }
    /// <summary>
    /// 首字母
    /// </summary>
    public string ABC { get; set; }
}

public class GetClientMeunMateResponseData : defaultAddData
{
    /// <summary>
    /// Each menu item points to a category through CategoryID and to other items through ParentID,
    /// all in one flat list.
    /// </summary>
    public List<ClientMenuData> Result { get; set; }
}

public class ClientMenuData
{
    public int ID { get; set; }
    public int ParentID { get; set; }
    public string Name { get; set; }
    public int CategoryID { get; set; }
}

#endregion

#region 单品筛选条件

public class CategoryMetaReponseData : defaultAddData
{
    /// <summary>
    /// Styles, brands, materials, price ranges and extra data are separate lists, and each entry
    /// holds values for one CategoryID.
    /// </summary>
    public CategoryMetaReponseResultData Result { get; set; }
}

public class CategoryMetaReponseResultData
{
    public List<CategoryNamesData> Styles { get; set; }
    public List<CategoryNamesData> BrandNames { get; set; }
    public List<CategoryNamesData> Materials { get; set; }
    public List<CategoryPriceRangesData> PriceRangs { get; set; }
    public List<CategoryExtraDatasData> ProductExtraData { get; set; }
}

public class CategoryNamesData
{
    public int CategoryID { get; set; }
    /// <summary>
    /// Names holds the selectable text values of one filter for that category.
    /// </summary>
    public List<string> Names { get; set; }
}

public class CategoryPriceRangesData
{
    public int CategoryID { get; set; }
    /// <summary>
    /// Each category has its own list of ranges.
    /// </summary>
    public List<PriceRangesChildData> PriceRanges { get; set; }
}

public class PriceRangesChildData
{
    /// <summary>
    /// "从-到", 例如 "100-500"
    /// </summary>
    public string Description { get; set; }
}

public class CategoryExtraDatasData
{
    public int CategoryID { get; set; }
    public List<ProductExtraDatasData> ExtraDatas { get; set; }
}

public class ProductExtraDatasData
{
    public int ConfID { get; set; }
    /// <summary>
    /// One config can offer several values, listed as text.
    /// </summary>
    public List<string> Values { get; set; }
    public string Description { get; set; }
}

/// <summary>
/// 按扩展属性筛选的取值
/// </summary>
public class ExtraValue
{
    public int ExtraConfID { get; set; }
    /// <summary>
    /// An array, so several values of one config can be given together.
    /// </summary>
    public string[] Values { get; set; }
}

#endregion

#region 产品

public class GetProductDetailsResponseData : defaultAddData
{
    public GetProductDetailsResultData Result { get; set; }
}

public class GetProductDetailsResultData
{
    /// <summary>
    /// RecordCount is a separate field and is not derived from the length of Products.
    /// </summary>
    public int RecordCount { get; set; }
    public List<ServiceResponseProductData> Products { get; set; }
}

/// <summary>
/// 产品是否已收藏
/// </summary>
public class ProductFavoriteResponseData : defaultAddData
{
    public bool Result { get; set; }
}

public class ServiceResponseProductData
{
    public int ID { get; set; }
    public int CategoryID { get; set; }
    public string Name { get; set; }
    public string SmallImageURL { get; set; }
    /// <summary>
    /// Price is a double and Models a list, so one product can carry several models.
    /// </summary>
    public double Price { get; set; }
    public string Style { get; set; }
    public string BrandName { get; set; }
    public string Material { get; set; }
    /// <summary>
    /// 产品分类 (ProduceSortList)
    /// </summary>
    public int ProductSort { get; set; }
    /// <summary>
    /// 材质产品: 0 家具, 1 墙地顶贴图, 2 腰线, 3 踢脚线/顶角线 (Products.isMaterial)
    /// </summary>
    public int isMaterial { get; set; }
    public int DefaultPriceID { get; set; }
    public string ButtonImageUrl { get; set; }
    public List<ServiceResponseProductModelData> Models { get; set; }
    /// <summary>
    /// Price options come as a list beside DefaultPriceID.
    /// </summary>
    public List<ServiceResponseProductPriceOptionDetailData> PriceOptionDetails { get; set; }
}

/// <summary>
/// 产品的模型: 模型尺寸、产品尺寸(毫米)与模型的贴图ID
/// </summary>
public class ServiceResponseProductModelData
{
    public string ID { get; set; }
    public int Length { get; set; }
    public int Weight { get; set; }
    /// <summary>
    /// All six sizes are whole numbers of millimetres: three for the model, three for the product.
    /// </summary>
    public int Height { get; set; }
    public int ProductLength { get; set; }
    public int ProductWeight { get; set; }
    public int ProductHeight { get; set; }
    public List<string> MakeupIDs { get; set; }
}

#endregion

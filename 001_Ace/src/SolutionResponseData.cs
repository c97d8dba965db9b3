/*
 * Property bags for the replies of house-layout search, community lookup and device location, and
 * for a customer's saved designs and their details. Each top-level class that derives from
 * defaultAddData carries its payload in Result. That payload is a nested object, a bare list, or,
 * for HouseLayoutSolutionJsonResponseData, the design JSON as one string.
 * DesignHouseLayoutInfoData is the only class here that derives from nothing.
 */
using System.Collections.Generic;

#region 户型搜索

public class SolutionJsonsReponseResultData : defaultAddData
{
    public SolutionJsonsResultData Result { get; set; }
}

public class SolutionJsonsResultData
{
    public int RecordCount { get; set; }
    public List<SolutionJsonsData> SolutionJsons { get; set; }
}

public class SolutionJsonsData
{
    public int ID { get; set; }
    public double FloorAreaSquareMeter { get; set; }
    public string HouseTypeDescription { get; set; }
    public string CityName { get; set; }
    public string CommunityName { get; set; }
    public string SolutionImageUrl { get; set; }
    /// <summary>
    /// 户型扫描数据(JSON)的地址
    /// </summary>
    public string ScanedJsonUrl { get; set; }
}

public class GetCommunityReponseResultData : defaultAddData
{
    /// <summary>
    /// Unlike the search reply, Result here is the list itself, with no RecordCount wrapper around
    /// it.
    /// </summary>
    public List<CommunityReponseData> Result { get; set; }
}

public class CommunityReponseData
{
    public string CommunityName { get; set; }
    public string ProvienceName { get; set; }
    public string CityName { get; set; }
}

/// <summary>
/// 手机定位结果(由原生端返回)
/// </summary>
public class ReturnMobileLocationData : defaultAddData
{
    public MobileLocationData MobileLocationData { get; set; }
}

public class MobileLocationData
{
    public string ProvienceName { get; set; }
    public string CityName { get; set; }
}

/// <summary>
/// 进入设计时选择的户型信息
/// </summary>
public class DesignHouseLayoutInfoData
{
    /// <summary>
    /// "省-市[-区]"
    /// </summary>
    public string Location { get; set; }
    public string CommunityName { get; set; }
    /// <summary>
    /// 1手绘 2快速设计
    /// </summary>
    public int ProvideVersion { get; set; }
    public int mobileSelectDrawType { get; set; }
    public string ScanningJsonUrl { get; set; }
    public string ScanningID { get; set; }
}

#endregion

#region 方案详情

/// <summary>
/// 客户的方案列表
/// </summary>
public class ClientSolutionsResponseData : defaultAddData
{
    /// <summary>
    /// Result is the bare list of the client's designs, and SavedOn is plain text, so sorting by it
    /// compares characters, not times.
    /// </summary>
    public List<ClientSolutionData> Result { get; set; }
}

public class ClientSolutionData
{
    public int ID { get; set; }
    public string Name { get; set; }
    public string SolutionGUID { get; set; }
    public string SavedOn { get; set; }
}

public class HouseLayoutSolutionDetailResponseData : defaultAddData
{
    public GetHouseLayoutSolutionDetailReponseData Result { get; set; }
}

public class GetHouseLayoutSolutionDetailReponseData
{
    public List<BuildingImages> Images { get; set; }
    public HouseSolutionArea SolutionArea { get; set; }
    /// <summary>
    /// Each entry pairs a ProductID, its PriceID and a Count with the full Product record.
    /// </summary>
    public List<HouseLayoutSolutionProductData> Products { get; set; }
}

public class BuildingImages
{
    public string ImageURL { get; set; }
}

/// <summary>
/// 方案所在的位置
/// </summary>
public class HouseSolutionArea
{
    public string SolutionGUID { get; set; }
    public string Province { get; set; }
    public string City { get; set; }
    public string County { get; set; }
    public string CommunityName { get; set; }
}

public class HouseLayoutSolutionProductData
{
    public int ProductID { get; set; }
    public int PriceID { get; set; }
    public int Count { get; set; }
    public ServiceResponseProductData Product { get; set; }
}

#endregion

/// <summary>
/// 保存的方案(HouseLayoutSolutionDto JSON)
/// </summary>
public class HouseLayoutSolutionJsonResponseData : defaultAddData
{
    /// <summary>
    /// Result is a string, not an object, so the design needs a second JSON parse before it can be
    /// used.
    /// </summary>
    public string Result { get; set; }
}

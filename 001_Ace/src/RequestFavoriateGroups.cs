/*
 * Holds the data shapes exchanged with a server for favorite groups, removing favorites, company
 * mini logos, group details, floor-plan scans and file uploads. Request classes are flat sets of
 * public get/set properties. Response classes derive from defaultAddData and carry their payload
 * in a Result property, which is either one object or a list. None of the classes has logic, and
 * with Json.NET, which is imported here, property names are the JSON keys by default, so renaming
 * a property changes the data format.
 */
using System.Net.Sockets;
using Newtonsoft.Json;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using LitJson;

#region 新增收藏套系

/// <summary>
/// 添加收藏套系 数据库段属性
/// </summary>
public class RequestGroupsProductsData
{
    /// <summary>
    /// 主键
    /// </summary>
    public int ID { get; set; }
    /// <summary>
    /// String identifiers sit beside the numeric ID key, so a row can be matched by either kind.
    /// </summary>
    public string GUID { get; set; }
    public string GroupGUID { get; set; }
    public int productID { get; set; }
    public int categoryID { get; set; }
    public int productCompanyID { get; set; }
    public int productPriceID { get; set; }
    public double price { get; set; }
    public string originalSize { get; set; }
    public string realSize { get; set; }
    public string coordinate { get; set; }
    /// <summary>
    /// Stored as a string, like originalSize, realSize and coordinate, so whatever structure these
    /// hold is parsed by the code that reads them.
    /// </summary>
    public string FlipStatus { get; set; }
    public bool isPendant { get; set; }
    public double lightRange { get; set; }
    public double lightness { get; set; }
    public bool isMaterial { get; set; }
    public double angle { get; set; }
    public double marginFloor { get; set; }
    public bool productOverdue { get; set; }
    public int productRootID { get; set; }
    public string ProductDtoTextureURL { get; set; }
    public int ModelID { get; set; }
    public int MakeupID { get; set; }
    public int PriceOptionDetailID { get; set; }
    public string PriceOptionalDetailGUID { get; set; }
    /// <summary>
    /// An int rather than a bool, unlike isPendant and isMaterial, so it can carry values other
    /// than true and false.
    /// </summary>
    public int isUserCreate { get; set; }
    public int RelationProductID { get; set; }
}

#endregion
public class FavoriteGroupsReponseResultData : defaultAddData
{
    /// <summary>
    /// A list of group entries, whereas RemoveFavoriteReponseResulteData returns a single
    /// FavoriteGroupsResultData.
    /// </summary>
    public List<FavoriteGroupsResultData> Result { get; set; }
}

public class FavoriteGroupsResultData
{
    /// <summary>
    /// 搭配、灯光方案 套系GUID
    /// </summary>
    public string GroupGUID { get; set; }
    public string RelationGUID { get; set; }
    /// <summary>
    /// 套系on等图片路径
    /// </summary>
    public string RelationImageUrl { get; set; }
}

public class RemoveFavoriteGroupRequestData
{
    /// <summary>
    /// Identifies the favorite to remove by its string GUID together with the customer, with no
    /// numeric key.
    /// </summary>
    public int CustomerID { get; set; }
    public string GUID { get; set; }
}

public class RemoveFavoriteReponseResulteData : defaultAddData
{
    public FavoriteGroupsResultData Result { get; set; }
}

/// <summary>
/// 获取我的收藏 请求数据
/// </summary>
public class GetFavoriteGroupsRequestData
{
    public int CustomerID { get; set; }
    /// <summary>
    /// These are paging inputs, and the matching response returns RecordCount alongside one page of
    /// FavoriteGroupsData.
    /// </summary>
    public int PageSize { get; set; }
    public int PageIndex { get; set; }
}

/// <summary>
/// 获取我的收藏 返回数据
/// </summary>
public class GetFavoriteGroupsReponseResultData : defaultAddData
{
    public FavrioutAllGroupsResultData Result { get; set; }
}

/// <summary>
/// 收藏搭配方案
/// </summary>
public class FavrioutAllGroupsResultData
{
    /// <summary>
    /// Kept apart from the list so a page count can be worked out; for example, 45 records at a
    /// PageSize of 20 take three pages.
    /// </summary>
    public int RecordCount { get; set; }
    public List<FavoriteGroupsData> FavoriateGroups { get; set; }
}

/// <summary>
/// 我的收藏 - 搭配、灯光案例
/// </summary>
public class FavoriteGroupsData
{
    public string GUID { get; set; }
    public string ImageUrl { get; set; }
}

#region 用户户型布局上传方案查看Favriou 我的收藏

public class HouseLayoutSolutionRoomFavrioutRequestData
{
    /// <summary>
    /// 登陆ID
    /// </summary>
    public int CustomerID { get; set; }
    /// <summary>
    /// 关联方案GUID
    /// </summary>
    public string SolutionGUID { get; set; }
}

#endregion

#region 获取客户端方案列表页上传方案入口额小LOGO数据

public class GetCompanyMiniLogosRequestData
{
    public int CustomerID { get; set; }
    /// <summary>
    /// ClientOSType is a plain int here, as it is in the group-detail and scan requests.
    /// </summary>
    public int ClientOSType { get; set; }
}

#endregion

#region IOS_CompanyMiniLogosReponseResultData 获取客户端方案列表页小LOGO数据

public class CompanyMiniLogosReponseResultData : defaultAddData
{
    public List<MiniLogosData> Result { get; set; }
}

public class MiniLogosData
{
    public int CompanyID { get; set; }
    public string LogoUrl { get; set; }
}

#endregion


#region IOS_GetFavriouGroupsDetail  获取我的方案下搭配方案的详细户型基本数据

public class FavrioutGroupsDetailsRequestData
{
    public int CustomerID { get; set; }
    public string RelationGUID { get; set; }
    public int ClientOSType { get; set; }
}
public class FavrioutGroupsDetailReponseData : defaultAddData
{
    public FavrioutGroupsDetailReponseResultData Result { get; set; }
}

public class FavrioutGroupsDetailReponseResultData
{
    /// <summary>
    /// Packs the group, its relation record and two product lists into one result, and
    /// FavoriteGroupProducts reuses the RequestGroupsProductsData row type.
    /// </summary>
    public RequestGroupsData FavoriteGroup { get; set; }
    public FavoriteGroupRelationData FavoriteGroupRelation { get; set; }
    public List<RequestGroupsProductsData> FavoriteGroupProducts { get; set; }
    public List<ServiceResponseProductData> CoreProducts { get; set; }
}

public class FavoriteGroupRelationData
{
    public int ID { get; set; }
    public string GUID { get; set; }
    public string ImageURL { get; set; }
    public int LoginCustomID { get; set; }
    /// <summary>
    /// The download flags are ints, not bools.
    /// </summary>
    public int isDownloaded { get; set; }
    public int allProIsDownloaded { get; set; }
    public string GroupName { get; set; }
}

#endregion

#region 上传/拍摄户型图，从图片中提取基本套系数据

public class ScanCoreHouseLayoutDiagramReqeustData
{
    public int CustomerID { get; set; }
    /// <summary>
    /// Carries only a local path string, not the file contents.
    /// </summary>
    public string TmpFileLocalPath { get; set; }
    /// <summary>
    /// 仅用于指定操作类型：-1默认连续作用 1采集户型图 48采集平顶房 2采集尖顶房
    /// note 用于IOS兼容问题：以前分开写了三个方法，后来发现IOS提交版本是Base64ScanCoreHouseLayoutDiagramReqeustData，需要兼容以不必要改动导致出错，这里合并再发一个版本
    /// </summary>
    public int ScanType { get; set; }
    public int ClientOSType { get; set; }
}
public class ScanCoreHouseLayoutDiagramReponseData : defaultAddData
{
    public ScanCoreHouseLayoutDiagramReponseResultData Result { get; set; }
}
/// <summary>
/// Json holds JSON text as a string, so it needs its own parse after the response wrapper is read.
/// </summary>
public class ScanCoreHouseLayoutDiagramReponseResultData
{
    /// <summary>
    /// 返回的JSON
    /// </summary>
    public string Json { get; set; }
    /// <summary>
    /// 返回标志：2采集户型图 48采集平顶房 1采集尖顶房
    /// </summary>
    public int AppliedScanType { get; set; }
}

#endregion
#region 上传本地创建数据到服务器

public class UploadFilesReponseData : defaultAddData
{
    public List<UploadFilesResultData> Result { get; set; }
}

public class UploadFilesResultData
{
    /// <summary>
    /// Each list entry pairs a client file name with server path info, so results can be matched
    /// back to each file.
    /// </summary>
    public string ClientFileName { get; set; }
    /// <summary>
    /// 返回服务器上传上来的DAT的路径信息
    /// </summary>
    public string ServerPathInfo { get; set; }
}
#endregion

/*
 * Plain data for one house layout solution: ids and settings, the point, wall, room and product
 * lists, and nested records for the tracing image and AI rooms. Every list field starts empty, so
 * a new object can be appended to at once. Clone returns a copy whose lists and nested objects are
 * the very ones in the source.
 */
using System.Collections.Generic;

/// <summary>
/// 当前方案
/// </summary>
public class HouseLayoutSolutionDto
{
    public string name;
    public int id;
    public string gUID;
    /// <summary>
    /// 另存之前的方案guid
    /// </summary>
    public string originalGUID;
    public string CrashGUID;
    public string ClientGUID;
    public string HouseOwnerRequestID;
    public string HouseLayoutSolutionAddress;
    public string MainImageFullName;
    public string MainSmallImageFullName;
    /// <summary>
    /// 精确绘图引擎（BrareNia）的数据
    /// </summary>
    public string GaiaHouseSolutionDataString;
    public string ScanningJsonUrl;
    public string ScanningID;
    public int mobileSelectDrawType;
    /// <summary>
    /// 1手绘 2精确绘图
    /// </summary>
    public int ProviderVersion;
    public int ProviderType;
    public int basicsProviderType;
    public int DisplayType;
    public int SaveStatus;
    public double Scale;
    public double amount;
    public double HouseLayoutSolutionArea;
    public double HouseAllArea;
    public double lightvalue;
    /// <summary>
    /// 层高 m
    /// </summary>
    public double houseHeight;

    /// <summary>
    /// Walls refer to entries here by GUID through BeginPointGUID and EndPointGUID, so a point must
    /// not be removed while a wall still names it.
    /// </summary>
    public List<RoomPointDto> PointList = new List<RoomPointDto>();
    public List<RoomWallDto> WallList = new List<RoomWallDto>();
    public List<RoomDto> RoomList = new List<RoomDto>();
    public List<RoomProductDto> RoomProductDtoList = new List<RoomProductDto>();
    public List<HouseGroupProduct> groupProductList = new List<HouseGroupProduct>();
    public List<HouseProAround> proAroundList = new List<HouseProAround>();
    public List<RoomProductSubTexture> roomProSubTexs = new List<RoomProductSubTexture>();
    public List<HouseUsedCustomImage> HouseUsedCustomImage = new List<HouseUsedCustomImage>();
    /// <summary>
    /// 方案截图
    /// </summary>
    public List<D3ProductScreenshotRelationshipDto> solutionTextures = new List<D3ProductScreenshotRelationshipDto>();
    public List<ProductDtos> ProductsList = new List<ProductDtos>();
    public List<string> houseLayoutProIDs = new List<string>();
    public List<string> addedDefLightProGUID = new List<string>();
    public ReturnTextureChangeColorsData texturechangecolors;
    public HouseAIRoomData houseAIRoomData;
    public HouseSolutionArea houseSolutionArea;
    /// <summary>
    /// 临摹图
    /// </summary>
    public HouseLayoutSolutionDiagramDto houseLayoutSolutionDiagramDto = new HouseLayoutSolutionDiagramDto();

    /// <summary>
    /// 克隆（浅拷贝，列表与原对象共用）
    /// </summary>
    public HouseLayoutSolutionDto Clone()
    {
        // MemberwiseClone copies each field. Adding a wall to the clone's WallList therefore also
        // shows in the original, but assigning a new list or string to the clone does not.
        return (HouseLayoutSolutionDto)this.MemberwiseClone();
    }
}

/// <summary>
/// 方案的临摹图
/// </summary>
public class HouseLayoutSolutionDiagramDto
{
    public string gUID;
    public string downLoadUrl;
    public string facsimileImagename;
    public double scale;
    public double angle;
}

/// <summary>
/// 方案里的智能房间
/// </summary>
public class HouseAIRoomData
{
    public List<HouseAIRoom> AIRoomS = new List<HouseAIRoom>();
}

public class HouseAIRoom
{
    public string GUID;
}

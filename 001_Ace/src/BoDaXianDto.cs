using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 波打线Dto
/// </summary>
public class BoDaXianDto
{
    /// <summary>
	/// 波打线包含的墙
	/// </summary>
    public List<BoDaXianWallDto> BoDaXianWalls;
    /// <summary>
	/// 波打线包含的点
	/// </summary>
    public List<BoDaXianPointDto> BoDaXianPoints;

	/// <summary>
	/// BoDaXianWalls and BoDaXianPoints are never created here and stay null until someone assigns
	/// them.
	/// </summary>
	public BoDaXianDto() {
	}

    /// <summary>
    /// The clone shares the BoDaXianWalls and BoDaXianPoints lists with this instance, because only
    /// the textures are copied.
    /// </summary>
    public BoDaXianDto Clone()
    {
        // A texture may be null, since these properties have no initializer, so each one is copied
        // only when present.
        BoDaXianDto dto = (BoDaXianDto)this.MemberwiseClone();
        if (this.BoDaXianTex != null)
        {
            dto.BoDaXianTex = this.BoDaXianTex.Clone();
        }
        if (this.FloorTex != null)
        {
            dto.FloorTex = this.FloorTex.Clone();
        }
        // Both texture copies are assigned to the clone only, so this instance keeps its own
        // texture objects.
        return dto;
    }

    /// <summary>
    /// 波打线GUID
    /// </summary>
	public string GUID { get; set; }
    /// <summary>
    /// 房间GUID
    /// </summary>
    public string RoomGUID { get; set; }
    /// <summary>
    /// 波打线宽度
    /// </summary>
    public double Width { get; set; }
    /// <summary>
    /// 删除标识
    /// </summary>
    public int DeleteStatus { get; set; }
    /// <summary>
    /// 波打线贴图dto
    /// </summary>
    public MyTextureDto BoDaXianTex { get; set; }
    /// <summary>
    /// 地板贴图dto
    /// </summary>
	public MyTextureDto FloorTex { get; set; }
	/// <summary>
    /// 类型 0矩形波打线 1自定义波打线(地面线) 2内凹波打线 3多边形内凸
    /// </summary>
    public int MyType { get; set; }
    /// <summary>
    /// 离墙面距离
    /// </summary>
    public double DistanceWall { get; set; }

    /// <summary>
    /// 地面面积
    /// </summary>
    public double Area { get; set; }
    
}

/// <summary>
/// Walls point to their endpoints by the points' GUIDs and are never linked directly, so both GUIDs
/// must match entries in the point list.
/// </summary>
public class BoDaXianWallDto
{
    public BoDaXianWallDto()
      {

    }
    /// <summary>
    /// 波打线墙面GUID
    /// </summary>
    public string GUID { get; set; }
    /// <summary>
    /// 起始点GUID
    /// </summary>
    public string BeginPointGUID { get; set; }
    /// <summary>
    /// 终结点GUID
    /// </summary>
    public string EndPointGUID { get; set; }
    /// <summary>
    /// 父GUID
    /// </summary>
    public string ParentGUID { get; set; }
    /// <summary>
    /// 删除标识
    /// </summary>
    public int DeleteStatus { get; set; }
}

/// <summary>
/// 波打线的点
/// </summary>
public class BoDaXianPointDto
{
    public BoDaXianPointDto() {

    }
    /// <summary>
    /// 克隆
    /// </summary>
    /// <returns></returns>
    public BoDaXianPointDto Clone()
    {
        // This is a shallow copy of strings and coordinates, so nothing mutable is shared.
        return (BoDaXianPointDto)this.MemberwiseClone();
    }


    /// <summary>
    /// 点GUID
    /// </summary>
    public string GUID { get; set; }

    /// <summary>
    /// 临时点ID
    /// </summary>
    public string temporaryGUID { get; set; }

    /// <summary>
    /// 父级GUID
    /// </summary>
    public string ParentGUID { get; set; }

    /// <summary>
    /// X坐标
    /// </summary>
    public double X { get; set; }

    /// <summary>
    /// Y坐标
    /// </summary>
    public double Y { get; set; }

}

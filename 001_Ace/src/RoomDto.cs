/*
 * Models one room as lists of wall, point and product GUIDs that refer to records held elsewhere.
 * It also holds floor and ceiling texture objects, BoDaXian and ceiling partition lists, added
 * lights and a sun setting. Every list and nested object starts non-null and empty.
 */
using System.Collections.Generic;

/// <summary>
/// 房间：围成房间的墙和点的guid、房间内产品、地面天花的贴图、波打线、吊顶区域、灯光
/// </summary>
public class RoomDto
{
    public List<string> WallGUIDList = new List<string>();
    public List<string> PointGUIDList = new List<string>();
    public List<string> RoomProductDtoGUIDList = new List<string>();
    public List<BoDaXianDto> BoDaXianList = new List<BoDaXianDto>();
    public List<CeilingPartitionDto> CeilingPartitionList = new List<CeilingPartitionDto>();
    /// <summary>
    /// 房间里添加的灯
    /// </summary>
    public List<LightDto> addLightList = new List<LightDto>();
    /// <summary>
    /// Created empty here, so a new room has texture objects to fill rather than null.
    /// </summary>
    public MyTextureDto FloorTex = new MyTextureDto();
    public MyTextureDto CeilingTex = new MyTextureDto();
    /// <summary>
    /// 太阳光（外景）
    /// </summary>
    public SunDto sunDto = new SunDto();

    public string id { get; set; }
    public string gUID { get; set; }
    public string name { get; set; }
    /// <summary>
    /// 删除状态 1已删除
    /// </summary>
    public int DeleteStatus { get; set; }
    /// <summary>
    /// 房间类型编码
    /// </summary>
    public string romeTypeCode { get; set; }
    public int roomStyleID { get; set; }
    public string AIRoomID { get; set; }
    /// <summary>
    /// 层高 mm
    /// </summary>
    public int RoomHeight { get; set; }
    public bool isOpenedSetLight { get; set; }
    public string floorTextureID { get; set; }
    public string ceilingTextureID { get; set; }
    /// <summary>
    /// 天花颜色 "r_g_b"
    /// </summary>
    public string ceilingTextureColor { get; set; }
    public double floorMaterialArea { get; set; }
    public double ceilingMaterialArea { get; set; }
    /// <summary>
    /// 房间用到的产品ID（逗号分隔）
    /// </summary>
    public string Products { get; set; }

    /// <summary>
    /// 克隆（浅拷贝）
    /// </summary>
    public RoomDto Clone()
    {
        // MemberwiseClone copies references, so the clone shares every list, FloorTex, CeilingTex
        // and sunDto with the original. Only the strings and numbers are independent.
        return (RoomDto)this.MemberwiseClone();
    }
}

/// <summary>
/// 房间的太阳光设置
/// </summary>
public class SunDto
{
    public int waiJing { get; set; }
}

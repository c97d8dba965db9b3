/*
 * Models one wall of the layout by referencing its two end points by GUID. Its geometry is never
 * stored; it is looked up through ShareMethods.GetPointDataByGUID on every call, so length and
 * coordinates follow the points as they move. The A and B property groups mirror each other, one
 * per wall side. The factory method builds a fresh wall with a new GUID and the default line
 * width.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 户型的墙：两端点的guid、厚度、墙上的门窗垭口和腰线，A/B两面的贴图、踢脚线、顶线
/// </summary>
public class RoomWallDto
{
    public List<RoomWallDoorDto> WallDoorList = new List<RoomWallDoorDto>();
    public List<RoomWallWindowDto> WallWindowList = new List<RoomWallWindowDto>();
    public List<RoomWallHoleDto> WallHoleList = new List<RoomWallHoleDto>();
    public List<YaoXianDto> YaoXianList = new List<YaoXianDto>();
    public List<RoomWallUserCustomImage> WallCustomImageList = new List<RoomWallUserCustomImage>();
    /// <summary>
    /// A面、B面贴图
    /// </summary>
    public MyTextureDto WallMeshATex = new MyTextureDto();
    public MyTextureDto WallMeshBTex = new MyTextureDto();

    public string id { get; set; }
    public string gUID { get; set; }
    public string RoomDtoGuid { get; set; }
    public string BeginPointGUID { get; set; }
    public string EndPointGUID { get; set; }
    public double thickness { get; set; }
    /// <summary>
    /// 删除状态 1已删除
    /// </summary>
    public int DeleteStatus { get; set; }

    public string WallmeshATextureID { get; set; }
    public string WallmeshBTextureID { get; set; }
    /// <summary>
    /// 墙面颜色 "r_g_b"
    /// </summary>
    public string WallmeshAcolor { get; set; }
    public string WallmeshBcolor { get; set; }
    public double WallmeshAArea { get; set; }
    public double WallmeshBArea { get; set; }

    public string WallMeshATiJiaoXianID { get; set; }
    public int WallMeshATiJiaoXianHeight { get; set; }
    public double WallMeshATiJiaoXianArea { get; set; }
    public string WallMeshADingXianID { get; set; }
    public int WallMeshADingXianHeight { get; set; }
    public double WallMeshADingXianArea { get; set; }
    public string WallMeshBTiJiaoXianID { get; set; }
    public int WallMeshBTiJiaoXianHeight { get; set; }
    public double WallMeshBTiJiaoXianArea { get; set; }
    public string WallMeshBDingXianID { get; set; }
    public int WallMeshBDingXianHeight { get; set; }
    public double WallMeshBDingXianArea { get; set; }

    /// <summary>
    /// 克隆（浅拷贝，列表和贴图与原对象共用）
    /// </summary>
    public RoomWallDto Clone()
    {
        // Value properties such as thickness and DeleteStatus are copied, so changing them on the
        // clone leaves the original alone.
        return (RoomWallDto)this.MemberwiseClone();
    }

    /// <summary>
    /// 是否为空或已删除
    /// </summary>
    public bool IsNullOrDeleted()
    {
        // Only DeleteStatus 1 counts as deleted; 0 and any other value count as present.
        return this == null || this.DeleteStatus == 1;
    }

    /// <summary>
    /// 起点、终点的二维坐标
    /// </summary>
    public Vector2 MyBPV2()
    {
        return ShareMethods.GetPointDataByGUID(BeginPointGUID).MyV2();
    }

    public Vector2 MyEPV2()
    {
        return ShareMethods.GetPointDataByGUID(EndPointGUID).MyV2();
    }

    /// <summary>
    /// 墙长（两端点的距离）
    /// </summary>
    public float WallLength()
    {
        // Makes two point lookups per call, so repeated calls in a loop repeat the lookups.
        return Vector2.Distance(MyBPV2(), MyEPV2());
    }

    /// <summary>
    /// 通过起点终点的guid创建墙
    /// </summary>
    public static RoomWallDto CreateWallByStartAndEndPointGUID(string beginPointGUID, string endPointGUID)
    {
        // id and RoomDtoGuid stay null and every list starts empty; these are left for the caller
        // to set.
        return new RoomWallDto()
        {
            gUID = Guid.NewGuid().ToString(),
            BeginPointGUID = beginPointGUID,
            EndPointGUID = endPointGUID,
            DeleteStatus = 0,
            thickness = ShareMethods.lineWidth,
        };
    }
}

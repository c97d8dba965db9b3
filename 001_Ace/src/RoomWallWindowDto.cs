using UnityEngine;
using BrareNia;
using BrareNia.Attachment;

/// <summary>
/// A window placed on a wall, with the same placement fields as a door plus a window type.
/// </summary>
public class RoomWallWindowDto
{
    /// <summary>
    /// 构造
    /// </summary>
    public RoomWallWindowDto()
    {

    }

    /// <summary>
    /// 扫描建模生成窗子
    /// </summary>
    /// <param name="wallGUID"></param>
    /// <param name="name"></param>
    /// <param name="distanceFromStartPoint"></param>
    /// <param name="size"></param>
    /// <param name="marginFloor"></param>
    /// <returns></returns>
    public static RoomWallWindowDto CreateWinByScaningData(string wallGUID, string name, double distanceFromStartPoint, string size, double marginFloor)
    {
        // Unlike a door, a window keeps the caller's marginFloor, because windows sit above the
        // floor.
        RoomWallWindowDto newWin = new RoomWallWindowDto()
        {
            gUID = System.Guid.NewGuid().ToString(),
            wallGUID= wallGUID,
            name = name,
            distanceFromStart = distanceFromStartPoint,
            isGaiaDefault = true,
            originalSize = AccurateDrawCreateGObj.current.my3DwinPingkaiChuangLength * 10 + "_" + AccurateDrawCreateGObj.current.my3DwinPingkaiChuangWidth * 10 + "_" + AccurateDrawCreateGObj.current.my3DwinPingkaiChuangHeight * 10,
            realSize = size,
            FlipStatus = "00",
            marginFloor = marginFloor,
            doorProductID = string.Empty,
            isMaterial = 0,
            DeleteStatus = 0,
            isMiniVersion = false,
        };

        // Only the names "窗" and "飘窗" set CurWinType. Any other name leaves the enum at its
        // default value.
        if (name == "窗")
        {
            newWin.CurWinType = AttachmentType.windowNarrowPingKaiChuangHu;
        }
        else if (name == "飘窗")
        {
            newWin.CurWinType = AttachmentType.windowNarrowPingKaiChuangHu;
        }
        return newWin;
    }

	/// <summary>
    /// 克隆
    /// </summary>
    /// <returns></returns>
    public RoomWallWindowDto Clone()
    {
        // This is a shallow copy. CurWinType is an enum, so it is copied by value.
        return (RoomWallWindowDto)this.MemberwiseClone();
    }

    /// <summary>
    /// 窗ID
    /// </summary>
    public string id { get; set; }

    /// <summary>
    /// 窗ID
    /// </summary>
    public string gUID { get; set; }

    /// <summary>
    /// 墙ID
    /// </summary>
    public string wallGUID { get; set; }
    /// <summary>
    /// 窗名字！！！
    /// </summary>
    public string name { get; set; }
    /// <summary>
    /// 距离起始点的距离
    /// </summary>
    public double distanceFromStart { get; set; }
    /// <summary>
    /// 该3D窗是否为编辑器默认创建的
    /// </summary>
    public bool isGaiaDefault { get; set; }
    /// <summary>
    /// 背墙ID
    /// </summary>
    public string backWallGUID { get; set; }
    /// <summary>
    /// 距离背墙起始点的距离
    /// </summary>
    public double backWallDistanceFromStart { get; set; }
    /// <summary>
    /// 窗子原始尺寸
    /// </summary>
    public string originalSize { get; set; }
    /// <summary>
    /// 实际尺寸
    /// </summary>
    public string realSize { get; set; }
    /// <summary>
    /// 翻转状态
    /// </summary>
    public string FlipStatus { get; set; }
    /// <summary>
    /// 距离地板高度
    /// </summary>
    public double marginFloor { get; set; }
    /// <summary>
    /// 产品ID
    /// </summary>
    public string doorProductID { get; set; }
    /// <summary>
    /// 是否是材质
    /// </summary>
    public int isMaterial { get; set; }
    /// <summary>
    /// 删除状态
    /// </summary>
    public int DeleteStatus { get; set; }
    /// <summary>
    /// 窗类型
    /// </summary>
    public AttachmentType CurWinType { get; set; }

    /// <summary>
    /// 迷你版
    /// </summary>
    public bool isMiniVersion { get; set; }
}

using UnityEngine;
using BrareNia;
using System;

/// <summary>
/// A door placed on a wall at a distance measured from the wall's start point.
/// </summary>
public class RoomWallDoorDto
{
    /// <summary>
    /// 构造
    /// </summary>
    public RoomWallDoorDto()
    {

    }


	/// <summary>
    /// 通过扫描数据门
    /// </summary>
    /// <param name="wallGUID"></param>
    /// <param name="name"></param>
    /// <param name="distanceFromStartPoint"></param>
    /// <param name="size"></param>
    /// <returns></returns>
    public static RoomWallDoorDto CreateDoorByScaningData(string wallGUID,string name, double distanceFromStartPoint, string size)
    {
        // Each call gets a fresh GUID and is flagged as editor default. FlipStatus starts at "00",
        // meaning no flip, and the door sits on the floor.
        RoomWallDoorDto newDoor = new RoomWallDoorDto()
        {
            gUID = System.Guid.NewGuid().ToString(),
            wallGUID = wallGUID,
            name = name,
            distanceFromStart = distanceFromStartPoint,
            isGaiaDefault= true,
            originalSize = (AccurateDrawCreateGObj.current.my3DDoorLength * 10 + "_" + AccurateDrawCreateGObj.current.my3DDoorWidth * 10 + "_" + AccurateDrawCreateGObj.current.my3DDoorHeight * 10),
            realSize = size,
            FlipStatus = "00",
            marginFloor = 0,
            doorProductID = string.Empty,
            isMaterial = 0,
            DeleteStatus =0,
            isMiniVersion = false,
        };
        return newDoor;
    }

    /// <summary>
    /// 克隆
    /// </summary>
    /// <returns></returns>
    public RoomWallDoorDto Clone()
    {
        // This is a shallow copy. All members are strings, numbers or bools.
        return (RoomWallDoorDto)this.MemberwiseClone();
    }

    /// <summary>
    /// 门ID
    /// </summary>
    public string id { get; set; }
    /// <summary>
    /// 门ID
    /// </summary>
    public string gUID { get; set; }
    /// <summary>
    /// 墙ID
    /// </summary>
    public string wallGUID { get; set; }
    /// <summary>
    /// 门名字！！！
    /// </summary>
    public string name { get; set; }

    /// <summary>
    /// 距离起始点的距离
    /// </summary>
    public double distanceFromStart { get; set; }
    /// <summary>
    /// 该3D门是否为编辑器默认创建的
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
    /// 门原始尺寸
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
    /// 距离地面高度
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
    /// 迷你版
    /// </summary>
    public bool isMiniVersion { get; set; }
}

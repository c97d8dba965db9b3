using UnityEngine;

/// <summary>
/// 户型的点（墙的端点），存于 HouseLayoutSolutionDto.PointList，墙按 gUID 引用
/// </summary>
public class RoomPointDto
{
    public string id { get; set; }
    public string gUID { get; set; }
    /// <summary>
    /// 所属房间的guid
    /// </summary>
    public string RoomDtoGuid { get; set; }
    public double x { get; set; }
    public double y { get; set; }
    /// <summary>
    /// 删除状态 1已删除
    /// </summary>
    public int DeleteStatus { get; set; }

    /// <summary>
    /// 克隆
    /// </summary>
    public RoomPointDto Clone()
    {
        return (RoomPointDto)this.MemberwiseClone();
    }

    /// <summary>
    /// 点的二维坐标
    /// </summary>
    public Vector2 MyV2()
    {
        return new Vector2((float)x, (float)y);
    }

    /// <summary>
    /// 通过扫描数据的点创建（保留扫描点的guid，扫描的墙按它引用）
    /// </summary>
    public static RoomPointDto CreatePointByScaningPoint(ScanningPointDtoV2 point)
    {
        return new RoomPointDto() { gUID = point.gUID, x = point.x, y = point.y, DeleteStatus = 0 };
    }
}

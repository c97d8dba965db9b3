using UnityEngine;

/// <summary>
/// An opening in a wall, with no door or window leaf, using the same placement fields as doors and
/// windows.
/// </summary>
public class RoomWallHoleDto
{
    public RoomWallHoleDto()
    { 
        
    }

    /// <summary>
    /// 克隆
    /// </summary>
    /// <returns></returns>
    public RoomWallHoleDto Clone()
    {
        // This is a shallow copy. Every field is a value or a string, so the copy is independent.
        return (RoomWallHoleDto)this.MemberwiseClone();
    }

    /// <summary>
    /// 空洞ID
    /// </summary>
    public string id { get; set; }
    /// <summary>
    /// 空洞唯一标识
    /// </summary>
    public string gUID { get; set; }
    /// <summary>
    /// 空洞挂靠的墙的唯一标识
    /// </summary>
    public string wallGUID { get; set; }
    /// <summary>
    /// 空洞名字
    /// </summary>
    public string name { get; set; }
    /// <summary>
    /// 距离起始点的距离
    /// </summary>
    public double distanceFromStart { get; set; }
    /// <summary>
    /// 该空洞是否为编辑器默认创建的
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
    /// 空洞原始尺寸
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
    /// 迷你版
    /// </summary>
    public bool isMiniVersion { get; set; }
}

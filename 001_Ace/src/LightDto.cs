using System.Collections.Generic;
/// <summary>
/// 房间里添加的灯
/// </summary>
public class LightDto
{
    /// <summary>
    /// 灯所属产品（或门窗）的guid，房间默认灯为 "房间guid_RoomDefLight"
    /// </summary>
    public string productGUID { get; set; }
    /// <summary>
    /// 灯的类型编码（201面光 203面光球）
    /// </summary>
    public string lightType { get; set; }
}

/// <summary>
/// 3D中双击灯时发给壳的数据：灯和房间的高、长、宽
/// </summary>
public class DoubleTapLightDto
{
    public LightDto clickLight { get; set; }
    public double roomHeight { get; set; }
    public double roomLength { get; set; }
    public double roomWidth { get; set; }
}

/// <summary>
/// 天花的吊顶区域
/// </summary>
public class CeilingPartitionDto
{
    public string GUID { get; set; }
    public string RoomGUID { get; set; }
    /// <summary>
    /// 分区的轮廓(户型坐标)
    /// </summary>
    public List<BoDaXianPointDto> Points { get; set; }
    /// <summary>
    /// 分区离天花的下吊高度(厘米)
    /// </summary>
    public double Height { get; set; }
}

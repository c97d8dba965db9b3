// 设计场景里只被声明或传递、尚未读取成员的小数据类
using System.Collections.Generic;

/// <summary>
/// 云渲染的点
/// </summary>
public class CloudRenderPointDto
{
}

/// <summary>
/// 报价订单数据（QuotationOrderPanel.Open 的参数）
/// </summary>
public class OrdersData
{
}

/// <summary>
/// 智能布置返回的未使用的产品: 智能房间里没有摆进房间的产品ID
/// </summary>
public class returnUnuserdProducts
{
    public string RoomGUID { get; set; }
    public List<string> ProductIDs { get; set; }
}

/// <summary>
/// 保存方案时按房间列出的产品和物材
/// </summary>
public class ProductDtos
{
    public string RoomGUID { get; set; }
    public string ProductID { get; set; }
    /// <summary>
    /// 产品, 墙面, 地面, 天花, 波打线, 腰线, 踢脚线, 顶角线
    /// </summary>
    public string Type { get; set; }
    /// <summary>
    /// 用了几处
    /// </summary>
    public int Number { get; set; }
}

/// <summary>
/// 用户上传的自定义图片（本地库）
/// </summary>
public class UserCustomImage
{
    public string GUID { get; set; }
    public string DownloadUrl { get; set; }
}

/// <summary>
/// 房间描述（DrawRoomScript.15 的 using 别名 PointDescirbe、WallDescirbe 所指）
/// </summary>
public class RoomInfo
{
    public class PointDesc { }
    public class WallDesc { }
}

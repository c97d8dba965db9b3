/// <summary>
/// 壳与场景之间编辑参数（ChangeType.paramsAry）：尺寸、角度、离地、镜像、房间名称类型风格、层高等
/// </summary>
public class Params
{
    /// <summary>
    /// Property names are the JSON keys when LitJson maps paramsAry, so renaming a property breaks
    /// that mapping.
    /// </summary>
    public double length { get; set; }
    public double width { get; set; }
    /// <summary>
    /// RoomChickMessage2DPanel writes the entered room height here when it sends sure_ChangeRoom.
    /// </summary>
    public double height { get; set; }
    public double angle { get; set; }
    /// <summary>
    /// 离地高度
    /// </summary>
    public double margin { get; set; }
    public double Thickness { get; set; }
    /// <summary>
    /// RoomChickMessage2DPanel reads this to fill its height field on open, shown without decimals.
    /// </summary>
    public double RoomHeight { get; set; }
    public double LightValue { get; set; }
    /// <summary>
    /// 镜像（FlipStatus）
    /// </summary>
    public string MirrorValue { get; set; }
    /// <summary>
    /// 微调方向
    /// </summary>
    public string changeType { get; set; }
    public string productID { get; set; }
    public bool CanChange { get; set; }
    public int canDelete { get; set; }
    /// <summary>
    /// Filled from, and written back by, RoomChickMessage2DPanel's name field.
    /// </summary>
    public string RoomName { get; set; }
    public int romeTypeCode { get; set; }
    public int roomStyleID { get; set; }
    public string UserCompanyRange { get; set; }
    public int isUseAllRoom { get; set; }
    /// <summary>
    /// 自定义图片铺法，为1者有效
    /// </summary>
    public int isJuZhong { get; set; }
    public int isZhengPu { get; set; }
    public int isPingPu { get; set; }
}

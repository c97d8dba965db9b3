/// <summary>
/// 布置产品的子模型贴图（按子模型名称 subName）
/// </summary>
public class RoomProductSubTexture
{
    public string gUID { get; set; }
    public string roomGUID { get; set; }
    /// <summary>
    /// 所属布置产品guid
    /// </summary>
    public string roomProductGUID { get; set; }
    public string subName { get; set; }
    public string productID { get; set; }
    public int categoryID { get; set; }
    public string MakeupID { get; set; }
    public string originalSize { get; set; }
    /// <summary>
    /// 换色图案guid和图片
    /// </summary>
    public string ChangeColorGUID { get; set; }
    public string GuiZaoNiTuAnImageURL { get; set; }
    public int DeleteStatus { get; set; }

    /// <summary>
    /// 克隆
    /// </summary>
    public RoomProductSubTexture Clone()
    {
        // Every member is a string or an int, so this memberwise copy shares no mutable state with
        // the original.
        return (RoomProductSubTexture)this.MemberwiseClone();
    }
}

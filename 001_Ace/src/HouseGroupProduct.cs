/// <summary>
/// 方案中的产品组合：组内产品的guid（逗号分隔），上级组合，位置、角度、翻转
/// </summary>
public class HouseGroupProduct
{
    public string GUID { get; set; }
    /// <summary>
    /// 所属方案guid
    /// </summary>
    public string HouseLayoutGUID { get; set; }
    public string RoomDtoGUID { get; set; }
    /// <summary>
    /// 上级组合guid
    /// </summary>
    public string ParentGUID { get; set; }
    /// <summary>
    /// 组合层级
    /// </summary>
    public int Level { get; set; }
    /// <summary>
    /// 由各级组合guid拼成的键
    /// </summary>
    public string key { get; set; }
    /// <summary>
    /// 组内产品guid，逗号分隔
    /// </summary>
    public string Products { get; set; }
    /// <summary>
    /// 收藏的组合guid
    /// </summary>
    public string FavoriteGroupGUID { get; set; }
    /// <summary>
    /// 坐标 "x_y_z"
    /// </summary>
    public string coordinate { get; set; }
    public double angel { get; set; }
    public string FlipStatus { get; set; }
    public int DeleteStatus { get; set; }

    /// <summary>
    /// 克隆
    /// </summary>
    public HouseGroupProduct Clone()
    {
        return (HouseGroupProduct)this.MemberwiseClone();
    }
}

/// <summary>
/// 双击家具时发给壳的数据：产品、所属方案、组合信息、环绕类型
/// </summary>
public class DoubleClickProduct
{
    public RoomProductDto RoomProduct { get; set; }
    public string HouseLayoutSolutionGuid { get; set; }
    public string FlipStatus { get; set; }
    /// <summary>
    /// 1为组合
    /// </summary>
    public int isGroup { get; set; }
    /// <summary>
    /// "1"为收藏的组合
    /// </summary>
    public string isFavoriteGroup { get; set; }
    public string FavoriteGroupGUID { get; set; }
    /// <summary>
    /// 0普通 1环绕产品 2按数据环绕（带弧度）
    /// </summary>
    public int Type { get; set; }
    public double AroundRadian { get; set; }
    public int canDelete { get; set; }
}

/// <summary>
/// 双击重叠的多个家具时列出的一项：布置产品guid和产品
/// </summary>
public class DoubleClickRoomProData
{
    public string RoomProGUID { get; set; }
    public Products proData { get; set; }
}

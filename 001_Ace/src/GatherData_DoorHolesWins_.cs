/// <summary>
/// House-level door totals. ProductID is a string here, whereas the surface entries use an int.
/// </summary>
public class DoorData
{
	public DoorData() {
    }
    /// <summary>
    /// 产品类型名字
    /// </summary>
    public string CategoryName { get; set; }
    /// <summary>
    /// 产品的ID
    /// </summary>
    public string ProductID { get; set; }
    /// <summary>
    /// 产品规格
    /// </summary>
    public string Specification { get; set; }
    /// <summary>
    /// 该墙面门的总数量
    /// </summary>
    public int Count { get; set; }
    /// <summary>
    /// pt  数量半字段
    /// </summary>
    public string GUID { get; set; }
}

/// <summary>
/// House-level window totals, with the same layout as DoorData.
/// </summary>
public class WinData
{
	public WinData() {
    }
    /// <summary>
    /// 产品类型名字
    /// </summary>
    public string CategoryName { get; set; }
    /// <summary>
    /// 产品的ID
    /// </summary>
    public string ProductID { get; set; }
    /// <summary>
    /// 产品规格
    /// </summary>
    public string Specification { get; set; }
    /// <summary>
    /// 该墙面门的总数量
    /// </summary>
    public int Count { get; set; }
    /// <summary>
    /// pt  数量半字段
    /// </summary>
    public string GUID { get; set; }
}

/// <summary>
/// House-level wall opening totals, with the same layout as DoorData.
/// </summary>
public class HoleData
{
	public HoleData() {
    }
    /// <summary>
    /// 产品类型名字
    /// </summary>
    public string CategoryName { get; set; }
    /// <summary>
    /// 产品的ID
    /// </summary>
    public string ProductID { get; set; }
    /// <summary>
    /// 产品规格
    /// </summary>
    public string Specification { get; set; }
    /// <summary>
    /// 该墙面门的总数量
    /// </summary>
    public int Count { get; set; }
    /// <summary>
    /// pt  数量半字段
    /// </summary>
    public string GUID { get; set; }
}

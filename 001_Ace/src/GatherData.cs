using System.Collections.Generic;

/// <summary>
/// The whole house material quantities. The lists start empty, so a house with no surfaces yields
/// empty lists and never null.
/// </summary>
public class GatherData
{
    public GatherData()
    {

    }

    /// <summary>
    /// 墙纸面积
    /// </summary>
    public double WallArea { get; set; }

    /// <summary>
    /// 天花板面积
    /// </summary>
    public double CeilArea { get; set; }

    /// <summary>
    /// 地板面积
    /// </summary>
    public double FloorArea { get; set; }

    /// <summary>
    /// 产品数量
    /// </summary>
    public int ProductCount { get; set; }

    /// <summary>
    /// 地板列表
    /// </summary>
    public List<DetailedListFloorData> FloorData = new List<DetailedListFloorData>();
    /// <summary>
    /// 墙面列表
    /// </summary>
    public List<DetailedListWallData> WallData = new List<DetailedListWallData>();
    /// <summary>
    /// 天花板列表
    /// </summary>
    public List<DetailedListCeilData> CeilData = new List<DetailedListCeilData>();

    /// <summary>
    /// 规格
    /// </summary>
    public List<SpecificationCount> specificationCounts = new List<SpecificationCount>();

    /// <summary>
    /// 窗子
    /// </summary>
    public List<WinData> WinData = new List<WinData>();
    /// <summary>
    /// 空洞
    /// </summary>
    public List<HoleData> HoleData = new List<HoleData>();
    /// <summary>
    /// 门
    /// </summary>
    public List<DoorData> DoorData = new List<DoorData>();
}

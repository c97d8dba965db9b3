using System.Collections.Generic;

/// <summary>
/// The quantities for a single room. The floor and ceiling entries are single objects that exist
/// before any data is set.
/// </summary>
public class SingleData
{
    public SingleData()
    {

    }
    /// <summary>
    /// 单个房间的墙面积
    /// </summary>
    public double WallArea { get; set; }

    /// <summary>
    /// 单个房间的天花板面积
    /// </summary>
    public double CeilArea { get; set; }

    /// <summary>
    /// 单个房间的地板面积
    /// </summary>
    public double FloorArea { get; set; }

    /// <summary>
    /// 单个房间的名字
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 产品数量
    /// </summary>
    public int ProductCount { get; set; }

    /// <summary>
    /// 墙面List
    /// </summary>
    public List<WallData> WallData = new List<WallData>();
    /// <summary>
    /// 地板List
    /// </summary>
    public DetailedListFloorData FloorData = new DetailedListFloorData();
    /// <summary>
    /// 天花板List
    /// </summary>
    public DetailedListCeilData CeilData = new DetailedListCeilData();


}
/// <summary>
/// One wall of a room, with the openings counted on it.
/// </summary>
public class WallData
{
    public WallData()
    {

    }
    /// <summary>
    /// 单个墙面面积
    /// </summary>
    public double Area { get; set; }
    /// <summary>
    /// 产品类型名字
    /// </summary>
    public string CategoryName { get; set; }
    /// <summary>
    /// 产品的ID
    /// </summary>
    public int ProductID { get; set; }
    /// <summary>
    /// 产品规格
    /// </summary>
    public string Specification { get; set; }
    /// <summary>
    /// 该墙体上有的已经粘贴的相同墙纸的产品个数，这个总体数量，对应到DetailedListFloorData的Count上
    /// </summary>
    public int Count { get; set; }
    /// <summary>
    /// 墙面的名字
    /// </summary>
    public string NumName { get; set; }
    /// <summary>
    /// 门List
    /// </summary>
    public List<DetailedListDoors> DoorsList = new List<DetailedListDoors>();
    /// <summary>
    /// 空洞List
    /// </summary>
    public List<DetailedListHoles> HolesList = new List<DetailedListHoles>();
    /// <summary>
    /// 窗户List
    /// </summary>
    public List<DetailedListWindows> WindowsList = new List<DetailedListWindows>();




}
public class DetailedListDoors
{
    public DetailedListDoors()
    {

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
    /// 到上层工程的距离
    /// </summary>
    public double Up { get; set; }
    /// <summary>
    /// 到下层工程的距离
    /// </summary>
    public double Down { get; set; }
    /// <summary>
    /// 到左边工程的距离
    /// </summary>
    public double Left { get; set; }
    /// <summary>
    /// 到右边工程的距离
    /// </summary>
    public double Right { get; set; }
}

public class DetailedListHoles
{
    public DetailedListHoles()
    {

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
    /// 该墙面空洞的总数量
    /// </summary>
    public int Count { get; set; }

    /// <summary>
    /// 到上层工程的距离
    /// </summary>
    public double Up { get; set; }
    /// <summary>
    /// 到下层工程的距离
    /// </summary>
    public double Down { get; set; }
    /// <summary>
    /// 到左边工程的距离
    /// </summary>
    public double Left { get; set; }
    /// <summary>
    /// 到右边工程的距离
    /// </summary>
    public double Right { get; set; }
}

public class DetailedListWindows
{

    public DetailedListWindows()
    {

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
    /// 到上层工程的距离
    /// </summary>
    public double Up { get; set; }
    /// <summary>
    /// 到下层工程的距离
    /// </summary>
    public double Down { get; set; }
    /// <summary>
    /// 到左边工程的距离
    /// </summary>
    public double Left { get; set; }
    /// <summary>
    /// 到右边工程的距离
    /// </summary>
    public double Right { get; set; }
}

/// <summary>
/// Count gives how many pieces of the product cover this floor.
/// </summary>
public class DetailedListFloorData
{
    public DetailedListFloorData()
    {

    }
	/// <summary>
    /// 某房间地面的面积
    /// </summary>
    public double Area { get; set; }
    /// <summary>
    /// 产品类型名字
    /// </summary>
    public string CategoryName { get; set; }
    /// <summary>
    /// 产品的ID
    /// </summary>
    public int ProductID { get; set; }
    /// <summary>
    /// 产品规格
    /// </summary>
    public string Specification { get; set; }
    /// <summary>
    /// 该房间地面上有的已经粘贴的产品个数
    /// </summary>
    public int Count { get; set; }
}

public class DetailedListCeilData
{
    public DetailedListCeilData()
    {

    }
	/// <summary>
    /// 某房间天花板的面积
    /// </summary>
    public double Area { get; set; }
    /// <summary>
    /// 产品类型名字
    /// </summary>
    public string CategoryName { get; set; }
    /// <summary>
    /// 产品的ID
    /// </summary>
    public int ProductID { get; set; }
    /// <summary>
    /// 产品规格
    /// </summary>
    public string Specification { get; set; }
    /// <summary>
    /// 该房间天花板上有的已经粘贴的产品个数
    /// </summary>
    public int Count { get; set; }
}

/// <summary>
/// The per-room wallpaper total used in the house summary. The opening lists start empty.
/// </summary>
public class DetailedListWallData
{
    public DetailedListWallData()
    {

    }
	/// <summary>
    /// 某房间墙面的面积
    /// </summary>
    public double Area { get; set; }
    /// <summary>
    /// 产品类型名字
    /// </summary>
    public string CategoryName { get; set; }
    /// <summary>
    /// 产品的ID
    /// </summary>
    public int ProductID { get; set; }
    /// <summary>
    /// 产品规格
    /// </summary>
    public string Specification { get; set; }
    /// <summary>
    /// 单个房间某个墙布的产品数量
    /// </summary>
    public int Count { get; set; }
    /// <summary>
    /// 门List
    /// </summary>
    public List<DetailedListDoors> DoorsList = new List<DetailedListDoors>();
    /// <summary>
    /// 窗户List
    /// </summary>
    public List<DetailedListWindows> WindowsList = new List<DetailedListWindows>();
    /// <summary>
    /// 空洞List
    /// </summary>
    public List<DetailedListHoles> HolesList = new List<DetailedListHoles>();
}
/// <summary>
/// A total per specification and product, adding up Count and Area over entries that share a
/// Specification.
/// </summary>
public class SpecificationCount
{
    public SpecificationCount()
    {

    }

	public string Specification { get; set; }   
	public int Count { get; set; }  
	public int ProductID { get; set; }  
	public double Area { get; set; }  
	public string CategoryName { get; set; }
}

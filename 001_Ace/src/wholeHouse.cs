/*
 * Combines one GatherData summary with a per-room SingleData list, plus a main image and its name.
 */
using System.Collections.Generic;

public class wholeHouse
{
    public wholeHouse()
    {

    }
    public wholeHouse Clone()
    {
        // MemberwiseClone is shallow, so the clone shares this instance's GatherData object and
        // SingleData list.
        return (wholeHouse)this.MemberwiseClone();
    }
    /// <summary>
    /// 总结构体
    /// </summary>
    public GatherData GatherData = new GatherData();

    /// <summary>
    /// 房间结构体List
    /// </summary>
    public List<SingleData> SingleData = new List<SingleData>(); 

    public string MainImage { get; set; }

    public string MainImageName { get; set; }
}

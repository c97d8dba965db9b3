using UnityEngine;

/// <summary>
/// The margin limits sent to iOS. MarginNum uses the same 0 for left and 1 for right as the edit
/// data.
/// </summary>
public class TapMarkLineToiOSData
{
    public TapMarkLineToiOSData()
    {

    }
    /// <summary>
    /// 标识左距 右距
    /// </summary>
    public int MarginNum { get; set; }
    /// <summary>
    /// 最大距离
    /// </summary>
    public int MaxNum { get; set; }
    /// <summary>
    /// 最小距离
    /// </summary>
    public int MinNum { get; set; }
}

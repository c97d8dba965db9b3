using UnityEngine;

/// <summary>
/// type chooses what changedLength applies to: 0 for length, 1 for margin. A curTapType of 1
/// replaces the wall instead.
/// </summary>
public class TapMarkLineData
{
    public TapMarkLineData()
    {

    }
    /// <summary>
    /// 当前长度或者边距
    /// </summary>
    public int curLength { get; set; }

    /// <summary>
    /// 更改的长度或者边距
    /// </summary>
    public int changedLength { get; set; }

    /// <summary>
    /// 更改的类型 0长度  1边距
    /// </summary>
    public int type { get; set; }

    /// <summary>
    /// 标尺GUID
    /// </summary>
    public string markGUID { get; set; }

    /// <summary>
    /// 最终修改类型 0更改长度或边距   1：更换墙面
    /// </summary>
    public int curTapType { get; set; }

}

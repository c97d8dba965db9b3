using UnityEngine;

/// <summary>
/// The values for editing a default door. Lengths and distances are integers. MirrorX and MirrorZ
/// flip the door on those axes.
/// </summary>
public class ChangeGaiaDefaultDoorData
{
	public ChangeGaiaDefaultDoorData() {
    }
    /// <summary>
    /// 角度
    /// </summary>
    public int angle { get; set; }
    /// <summary>
    /// 长
    /// </summary>
    public int length { get; set; }
    /// <summary>
    /// 宽
    /// </summary>
    public int width { get; set; }
    /// <summary>
    /// 长2
    /// </summary>
    public int length2 { get; set; }
    /// <summary>
    /// 宽2
    /// </summary>
    public int width2 { get; set; }
    /// <summary>
    /// 高
    /// </summary>
    public int height { get; set; }
    /// <summary>
    /// 边距
    /// </summary>
    public int margin { get; set; }
    /// <summary>
    /// 距离左墙边距
    /// </summary>
    public int Leftdistance { get; set; }
    /// <summary>
    /// 距离右墙边距
    /// </summary>
    public int Rightdistance { get; set; }
    /// <summary>
    /// 所修改的长度
    /// </summary>
    public int changedLength { get; set; }
    /// <summary>
    /// X方向翻转
    /// </summary>
    public bool MirrorX { get; set; }
    /// <summary>
    /// Z方向翻转
    /// </summary>
    public bool MirrorZ { get; set; }
}

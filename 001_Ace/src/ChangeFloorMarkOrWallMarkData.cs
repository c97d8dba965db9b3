using UnityEngine;

/// <summary>
/// The values for editing a floor or wall ruler. MarginNum 0 means the left margin and 1 the right.
/// MinNum and MaxNum bound the permitted change.
/// </summary>
public class ChangeFloorMarkOrWallMarkData
{
	public ChangeFloorMarkOrWallMarkData() {
    }
    /// <summary>
    /// 名称
    /// </summary>
    public string name { get; set; }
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
    /// 尺寸边距一
    /// </summary>
    public int bianju1 { get; set; }
    /// <summary>
    /// 尺寸边距二
    /// </summary>
    public int bianju2 { get; set; }
    /// <summary>
    /// 所点击线标识符 0左边距 1右边距
    /// </summary>
    public int MarginNum { get; set; }
    /// <summary>
    /// 传过来的最大距离
    /// </summary>
    public int MaxNum { get; set; }
    /// <summary>
    /// 传过来的最小距离
    /// </summary>
    public int MinNum { get; set; }
    /// <summary>
    /// 墙的长
    /// </summary>
    public int WallLength { get; set; }
    /// <summary>
    /// X方向翻转
    /// </summary>
    public bool MirrorX { get; set; }
    /// <summary>
    /// Z方向翻转
    /// </summary>
    public bool MirrorZ { get; set; }
    /// <summary>
    /// 用于区分标尺是否虚线
    /// </summary>
    public bool isSure { get; set; }
    /// <summary>
    /// 深度
    /// </summary>
    public int shendu { get; set; }
    /// <summary>
    /// 方向
    /// </summary>
    public int quxiang { get; set; }
}

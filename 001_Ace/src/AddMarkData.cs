using UnityEngine;

/// <summary>
/// The values for a new ruler. MarkType 0 is a floor ruler and 1 is a wall ruler.
/// </summary>
public class AddMarkData
{
    public AddMarkData()
    {

    }
    /// <summary>
    /// ID
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// 名称，理解为是材质
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 长
    /// </summary>
    public int Length { get; set; }

    /// <summary>
    /// 宽
    /// </summary>
    public int Width { get; set; }

    /// <summary>
    /// 长2
    /// </summary>
    public int Length2 { get; set; }

    /// <summary>
    /// 宽2
    /// </summary>
    public int Width2 { get; set; }

    /// <summary>
    /// 高
    /// </summary>
    public int Height { get; set; }

    /// <summary>
    /// 边距
    /// </summary>
    public int Margin { get; set; }

    /// <summary>
    /// 标尺类型0地板标尺，1墙面标尺
    /// </summary>
    public int MarkType { get; set; }
}

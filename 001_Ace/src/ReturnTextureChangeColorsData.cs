/*
 * Nests change-colour images under rooms under one solution. Each image entry links a texture ID,
 * the arranged product it covers by targetGUID, and its image URL and GUID. No list is
 * initialised, so rooms and images stay null until assigned.
 */
using System.Collections.Generic;

/// <summary>
/// 方案中换色贴图（硅藻泥图案）的汇总，按房间分组
/// </summary>
public class ReturnTextureChangeColorsData
{
    public string solutionGUID { get; set; }
    public List<ReturnTextureChangeColorsRoomData> rooms { get; set; }
}

public class ReturnTextureChangeColorsRoomData
{
    public string roomGUID { get; set; }
    public List<ReturnTextureChangeColorsImageData> images { get; set; }
}

public class ReturnTextureChangeColorsImageData
{
    /// <summary>
    /// 子贴图guid
    /// </summary>
    public string guid { get; set; }
    public int textureID { get; set; }
    /// <summary>
    /// 所贴的布置产品guid
    /// </summary>
    public string targetGUID { get; set; }
    public string imageurl { get; set; }
    public string imageguid { get; set; }
}

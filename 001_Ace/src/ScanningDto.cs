/*
 * Data shapes for a scanned floor plan. Points carry a gUID and x, y. Walls and door/window
 * entries refer to points only through those gUIDs, so an entry whose GUID matches no point has no
 * position. ScanningDtoV2 adds rulerperPixel, the length one image pixel stands for, and a Type
 * string on each wall-like entry.
 */
using System.Collections.Generic;

/// <summary>
/// 扫描（临摹图识别）得到的户型：点和以点guid连接的墙
/// </summary>
public class ScanningDto
{
    public List<ScanningPointDto> PointList = new List<ScanningPointDto>();
    public List<ScanningWallDto> WallList = new List<ScanningWallDto>();
}

public class ScanningPointDto
{
    /// <summary>
    /// The key that BeginPointGUID and EndPointGUID match against.
    /// </summary>
    public string gUID { get; set; }
    public double x { get; set; }
    public double y { get; set; }
    /// <summary>
    /// 1为已删除（合并掉的点）
    /// </summary>
    public int deleteStatus { get; set; }
}

public class ScanningWallDto
{
    /// <summary>
    /// Both ends are GUIDs from PointList, not coordinates.
    /// </summary>
    public string BeginPointGUID { get; set; }
    public string EndPointGUID { get; set; }
}

/// <summary>
/// 扫描户型的json（第二版）：点、墙、门窗，以及标尺每像素的长度
/// </summary>
public class ScanningDtoV2
{
    public float rulerperPixel { get; set; }
    public List<ScanningPointDtoV2> PointList = new List<ScanningPointDtoV2>();
    public List<ScanningWallDtoV2> WallList = new List<ScanningWallDtoV2>();
    /// <summary>
    /// 门窗：两端点在墙上，Type 为 门/入户门/窗/飘窗
    /// </summary>
    public List<ScanningWallDtoV2> DoorWindowList = new List<ScanningWallDtoV2>();
}

public class ScanningPointDtoV2
{
    public string gUID { get; set; }
    public double x { get; set; }
    public double y { get; set; }
}

public class ScanningWallDtoV2
{
    public string BeginPointGUID { get; set; }
    public string EndPointGUID { get; set; }
    public string Type { get; set; }
}

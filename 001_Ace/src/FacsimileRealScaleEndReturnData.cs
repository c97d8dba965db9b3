/// <summary>
/// 临摹图定比例结束时的图片地址和尺寸（也用作上传临摹图的参数）
/// </summary>
public class FacsimileRealScaleEndReturnData
{
    public string url { get; set; }
    /// <summary>
    /// Width and height are doubles, so fractional sizes are kept.
    /// </summary>
    public double width { get; set; }
    public double height { get; set; }
}

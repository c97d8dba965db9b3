/// <summary>
/// An arrow prompt shown at x and y. status selects whether it is created, updated or destroyed.
/// </summary>
public class PromptData
{
	public PromptData() {
    }
    /// <summary>
    /// 上下左右箭头坐标信息
    /// </summary>
    public double x { get; set; }
    /// <summary>
    /// 上下左右箭头坐标信息
    /// </summary>
    public double y { get; set; }
    /// <summary>
    /// 上下左右箭头提示文字信息
    /// </summary>
    public string message { get; set; }
    /// <summary>
    /// 箭头上下左右方向
    /// </summary>
    public string arrowDirection { get; set; }
    /// <summary>
    /// 上下左右箭头显示的操作状态 create、update、destory
    /// </summary>
    public int status { get; set; }
}

/// <summary>
/// 渲染任务, opened from the basic settings.
/// </summary>
public class RenderMangerPanel : UIView
{
}

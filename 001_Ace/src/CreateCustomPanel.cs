/// <summary>
/// 新建客户, opened from the customer list.
/// </summary>
public class CreateCustomPanel : UIView
{
}

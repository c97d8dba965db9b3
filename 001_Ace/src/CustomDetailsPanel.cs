/// <summary>
/// 客户详情, opened from a row of the customer list.
/// </summary>
public class CustomDetailsPanel : UIView
{
}

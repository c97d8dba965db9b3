/// <summary>
/// 收藏套系 (a favourite group as the group details return it); no caller reads its members yet.
/// </summary>
public class RequestGroupsData
{
}

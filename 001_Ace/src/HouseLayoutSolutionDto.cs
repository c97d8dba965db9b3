/// <summary>
/// 当前方案
/// </summary>
public class HouseLayoutSolutionDto
{
    public string name;
}

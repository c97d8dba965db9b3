/// <summary>
/// 导出PDF的数据
/// </summary>
public class ExportData
{
    public string clientName;
}

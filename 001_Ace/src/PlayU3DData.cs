/// <summary>
/// 打开设计时壳传入的数据（setHouseJsonToU3D 的 json）：方案json、方案ID、客户、进入设计时选的户型信息等
/// </summary>
public class PlayU3DData
{
    /// <summary>
    /// 方案的json（HouseLayoutSolutionDto），空为新建
    /// </summary>
    public string houseLayoutSolutionData { get; set; }
    public int houseLayoutSolutionID { get; set; }
    public string HouseLayoutSolutionName { get; set; }
    public string ClientGUID { get; set; }
    /// <summary>
    /// 1手绘 2精确绘图
    /// </summary>
    public int ProviderVersion { get; set; }
    public string UserCompanyRange { get; set; }
    /// <summary>
    /// 恢复（异常退出后的）方案
    /// </summary>
    public bool IsRestore { get; set; }
    public bool isOpenDiagnosis { get; set; }
    public string diagnosisFolderName { get; set; }
    /// <summary>
    /// DesignHouseLayoutInfoData 的json
    /// </summary>
    public string DesignInfoDataJson { get; set; }
}

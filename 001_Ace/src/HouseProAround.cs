/// <summary>
/// 环绕产品：主产品（如桌子）和环绕它的子产品（如椅子）
/// </summary>
public class HouseProAround
{
    public string GUID { get; set; }
    public string MainProductGUID { get; set; }
    /// <summary>
    /// 环绕的子产品guid，逗号分隔
    /// </summary>
    public string SubProGUIDs { get; set; }
    /// <summary>
    /// 主产品中心位置
    /// </summary>
    public double MainProX { get; set; }
    public double MainProY { get; set; }
    public int DeleteStatus { get; set; }

    /// <summary>
    /// 克隆
    /// </summary>
    public HouseProAround Clone()
    {
        return (HouseProAround)this.MemberwiseClone();
    }
}

/// <summary>
/// 产品贴图
/// </summary>
public class MyTextureDto
{
    /// <summary>
    /// Every string starts empty rather than null, except AroundCornerURL, which stays null. Sizes
    /// and offsets are two numbers joined by an underscore.
    /// </summary>
    public MyTextureDto() {
        this.GUID = string.Empty;
        this.TexColor = string.Empty;
        this.ParentGUID = string.Empty;
        this.ProductID = string.Empty;
        this.ProductTexURL = string.Empty;
        // The default texture size is 699 by 699, written in the same underscore format that
        // TexOffset uses.
        this.TexSize = "699_699";
        this.TexOffset = "0_0";
        this.TexAngle = 0;
    }

    /// <summary>
    /// 克隆
    /// </summary>
    /// <returns></returns>
    public MyTextureDto Clone()
    {
        // This is a shallow copy. Since every member is a string or a number, the copy shares
        // nothing that can be changed through it.
        return (MyTextureDto)this.MemberwiseClone();
    }

    /// <summary>
    /// 贴图GUID
    /// </summary>
    public string GUID { get; set; }
    /// <summary>
    /// 16进制表示的颜色
    /// </summary>
    public string TexColor { get; set; }
    /// <summary>
    /// 父GUID
    /// </summary>
    public string ParentGUID { get; set; }
    /// <summary>
    /// 产品ID
    /// </summary>
    public string ProductID { get; set; }
    /// <summary>
    /// 产品贴图路径
    /// </summary>
    public string ProductTexURL { get; set; }
    /// <summary>
    /// 环绕柱子夹角URL
    /// </summary>
    public string AroundCornerURL { get; set; }
    /// <summary>
    /// 环绕柱子资源文件的大小
    /// </summary>
    public int AroundCornerResourceSize { get; set; }
    /// <summary>
    /// 贴图长宽
    /// </summary>
    public string TexSize { get; set; }
    /// <summary>
    /// 偏移
    /// </summary>
    public string TexOffset { get; set; }
    /// <summary>
    /// 旋转角度
    /// </summary>
    public double TexAngle { get; set; }
}

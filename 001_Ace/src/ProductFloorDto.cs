using UnityEngine;

/// <summary>
/// The floor texture of a placed product. TexSize and TexOffset are strings, as in MyTextureDto.
/// </summary>
public class ProductFloorDto
{
	public ProductFloorDto() {
    }
    /// <summary>
    /// 表ID
    /// </summary>
    public string id { get; set; }
    /// <summary>
    /// 产品ID
    /// </summary>
    public string ProductID { get; set; }
    /// <summary>
    /// 产品贴图URL
    /// </summary>
    public string ProductTexURL { get; set; }
    /// <summary>
    /// 贴图大小
    /// </summary>
    public string TexSize { get; set; }
    /// <summary>
    /// 贴图偏移量
    /// </summary>
    public string TexOffset { get; set; }
    /// <summary>
    /// 贴图角度
    /// </summary>
    public double TexAngle { get; set; }
}

using UnityEngine;

/// <summary>
/// 腰线Dto
/// </summary>
public class YaoXianDto
{
    /// <summary>
    /// 构造函数
    /// </summary>
	public YaoXianDto() {
	}

    /// <summary>
    /// 克隆
    /// </summary>
    /// <returns></returns>
    public YaoXianDto Clone()
    {
        // MemberwiseClone copies the remaining fields by value; strings are immutable, so sharing
        // them is harmless.
        YaoXianDto dto = (YaoXianDto)this.MemberwiseClone();
        // Each texture is copied and the copy is stored on the clone only, so the clone and this
        // instance hold separate texture objects.
        dto.YaoXianTex = YaoXianTex.Clone();
        dto.WallTex = WallTex.Clone();
        return dto;
    }

    /// <summary>
    /// 腰线贴图Dto
    /// </summary>
    public MyTextureDto YaoXianTex = new MyTextureDto();
    /// <summary>
    /// 墙面贴图dto
    /// </summary>
    public MyTextureDto WallTex = new MyTextureDto();
  

    /// <summary>
    /// 腰线GUID
    /// </summary>
    public string GUID { get; set; }
    /// <summary>
    /// 房间GUID
    /// </summary>
    public string RoomGUID { get; set; }
    /// <summary>
    /// 墙面GUID
    /// </summary>
    public string WallGUID { get; set; }
    /// <summary>
    /// 墙面格网ID
    /// </summary>
    public string WallMeshName { get; set; }
    /// <summary>
    /// 腰线宽度
    /// </summary>
    public double Width { get; set; }
    /// <summary>
    /// 腰线据地板高度
    /// </summary>
    public double MarginFloor { get; set; }
    /// <summary>
    /// 删除标识
    /// </summary>
    public int DeleteStatus { get; set; }

    /// <summary>
    /// 腰线的Group,用于产品替换
    /// </summary>
    public string MyGroupGUID { get; set; }
}

/// <summary>
/// An image a user has placed on a wall face, identified by the wall's GUID and the mesh name.
/// </summary>
public class RoomWallUserCustomImage
{
    public RoomWallUserCustomImage()
    {

    }
    /// <summary>
	/// 克隆
	/// </summary>
    public RoomWallUserCustomImage Clone()
    {
        var clone = (RoomWallUserCustomImage)this.MemberwiseClone();
        // MyTex can be null, so the texture is copied only when it is present. The copy is
        // assigned to the clone after the shallow copy.
        if (this.MyTex != null)
        {
            clone.MyTex = this.MyTex.Clone();
        }
        // The clone keeps its own copy of the texture; the original keeps its texture.
        return clone;
    }
    /// <summary>
	/// 用户添加贴图id唯一标识
	/// </summary>
    public string id { set; get; }

    /// <summary>
    /// 用户添加贴图id唯一标识
    /// </summary>
    public string gUID { set; get; }

    /// <summary>
    /// 使用图像的Id
    /// </summary>
    public string ImageGUID { set; get; }

    /// <summary>
    /// 挂接墙体ID
    /// </summary>
    public string WallGUID { set; get; }

    /// <summary>
    /// 墙面MeshId
    /// </summary>
    public string WallMeshName { set; get; }

    /// <summary>
    /// 挂接在哪面墙的标志，支持顶，左右墙
    /// </summary>
    public string BelongCategory { set; get; }

    /// <summary>
    /// 贴图的宽
    /// </summary>
    public double Width { set; get; }

    /// <summary>
    /// 贴图的高
    /// </summary>
    public double Height { set; get; }


    /// <summary>
    /// 相框，贴图？相叠
    /// </summary>
    public CustomImageType ShowType { set; get; }


    /// <summary>
    /// 保存状态，默认0，墙体删除1
    /// </summary>
    public int State { set; get; }

    /// <summary>
    /// 点击位置，对应地面投影位置
    /// </summary>
    public string coordinate { get; set; }


    /// <summary>
	/// 材质贴图
	/// </summary>
    public MyTextureDto MyTex { get; set; }
}

using System.Collections.Generic;

/// <summary>
/// 布置产品实体类（户型布置和摆场景用到的）
/// </summary>
public class RoomProductDto
{
    /// <summary>
    /// Every string identifier starts empty rather than null, so comparisons and concatenation need
    /// no null check. The numeric fields stay 0.
    /// </summary>
    public RoomProductDto() {
        this.gUID = string.Empty;
        this.productID= string.Empty;
        this.categoryID = 0; ;
        this.productCompanyID= string.Empty;
        this.productPriceID= string.Empty;
        this.originalSize= string.Empty;
        this.realSize= string.Empty;
        this.coordinate= string.Empty;
        this.FlipStatus= string.Empty;
        this.wallGUID= string.Empty;
        this.productRootID= string.Empty;
        this.ProductDtoTextureURL= string.Empty;
        this.ModelID= string.Empty;
        this.MakeupID = string.Empty;
        this.UpProductGUID = string.Empty;
        this.OnProductsGUID = string.Empty;
        this.BeddingGUID = string.Empty;
        this.PriceOptionalDetailGUID = string.Empty;
        this.PriceOptionDetailID = string.Empty;
        this.GroupGUID = string.Empty;
    }

    /// <summary>
    /// Created eagerly so that callers can set floor texture fields without a null check.
    /// </summary>
    public ProductFloorDto ProductFloor = new ProductFloorDto();

    /// <summary>
    /// 该顶线、踢脚线或柱子所属组UID
    /// </summary>
    public List<YaoXianDto> zhuZiYaoXianList = new List<YaoXianDto>();

    /// <summary>
    /// 迷你版模型再造材质
    /// </summary>
    public List<RoomProductMiniModelChangeMat> miniModelChangeMat = new List<RoomProductMiniModelChangeMat>();

    /// <summary>
	/// 是否为空或已删除
	/// </summary>
    /// <returns></returns>
    public bool IsNullOrDeleted()
    {
        // A DeleteStatus of 1 marks a product as deleted. Any other value counts as present.
        if (this == null || this.DeleteStatus == 1)
        {
            return true;
        }
        return false;
    }
	/// <summary>
	/// 克隆
	/// </summary>
    /// <returns></returns>
    public RoomProductDto Clone()
    {
        // This is a shallow copy. ProductFloor, zhuZiYaoXianList and miniModelChangeMat are shared
        // with the clone, so changing them through either object affects both.
        return (RoomProductDto)this.MemberwiseClone();
    }

    /// <summary>
    /// 摆放的产品的id
    /// </summary>
    public string id { get; set; }
    /// <summary>
    /// 产品唯一标识-GUID
    /// </summary>
    public string gUID { get; set; }
    /// <summary>
    /// 房间的guid（设计方案中的guid）
    /// </summary>
    public string RoomDtoGuid { get; set; }
    /// <summary>
    /// 产品ID
    /// </summary>
    public string productID { get; set; }
    /// <summary>
    /// 产品类别ID
    /// </summary>
    public int categoryID { get; set; }
    /// <summary>
    /// 公司ID
    /// </summary>
    public string productCompanyID { get; set; }
    /// <summary>
    /// 公司下的价格ID
    /// </summary>
    public string productPriceID { get; set; }
    /// <summary>
    /// 价格
    /// </summary>
    public double price { get; set; }
    /// <summary>
    /// 产品原始尺寸
    /// </summary>
    public string originalSize { get; set; }
    /// <summary>
    /// 产品实际尺寸
    /// </summary>
    public string realSize { get; set; }
    /// <summary>
    /// 坐标位置
    /// </summary>
    public string coordinate { get; set; }
    /// <summary>
    /// 翻转状态
    /// </summary>
    public string FlipStatus { get; set; }
    /// <summary>
    /// 是否是吊装产品
    /// </summary>
    public int isPendant { get; set; }
    /// <summary>
    /// 所在墙GUID
    /// </summary>
    public string wallGUID { get; set; }
    /// <summary>
    /// 长发灯半径
    /// </summary>
    public double lightRange { get; set; }
    /// <summary>
    /// 长发灯亮度
    /// </summary>
    public double lightness { get; set; }
    /// <summary>
    /// 是否是材质
    /// </summary>
    public int isMaterial { get; set; }
    /// <summary>
    /// 是否计划购买
    /// </summary>
    public int isInSaling { get; set; }
    /// <summary>
    /// 旋转角度
    /// </summary>
    public double angle { get; set; }
    /// <summary>
    /// 底离地板的距离
    /// </summary>
    public double marginFloor { get; set; }
    /// <summary>
    /// 距离所在墙左侧距离
    /// </summary>
    public double marginLeft { get; set; }
    /// <summary>
    /// 时间戳
    /// </summary>
    public string productTimeStamp { get; set; }
    /// <summary>
    /// 是否过期
    /// </summary>
    public int productOverdue { get; set; }
    public string productRootID { get; set; }
    public string ProductDtoTextureURL { get; set; }
    /// <summary>
    /// 删除状态
    /// </summary>
    public int DeleteStatus { get; set; }

    /// <summary>
    /// 模型的id
    /// </summary>
    public string ModelID { get; set; }
    /// <summary>
    /// 贴图的id
    /// </summary>
    public string MakeupID { get; set; }
    /// <summary>
    /// 所处面的manifest表ID
    /// </summary>
    public string UpProductGUID { get; set; }
    /// <summary>
    /// 所在上面的产品列表（多个使用“；”分割）
    /// </summary>
    public string OnProductsGUID { get; set; }
    /// <summary>
    /// 床品GUID
    /// </summary>
    public string BeddingGUID { get; set; }

    /// <summary>
    /// 产品的价格ID
    /// </summary>
    public string PriceOptionalDetailGUID { get; set; }

    /// <summary>
    /// 产品报价时确定的产品价格id
    /// </summary>
	public string PriceOptionDetailID { get; set; }

    /// <summary>
    /// GroupId
    /// </summary>
    public string GroupGUID { get; set; }
    /// <summary>
    /// 是否是用户自定义的产品 0：商家产品   1：用户自定义
    /// </summary>
    public int isUserCreate { get; set; }

    /// <summary>
    /// 产品GUID
    /// </summary>
    public int RelationProductID { get; set; }

    /// <summary>
    /// 梁柱贴图几何体ID
    /// </summary>
    public string liangZhuTexProID { get; set; }

    /// <summary>
    /// 梁柱贴图文件URL
    /// </summary>
    public string liangZhuTexProImgDownloadURL { get; set; }

    /// <summary>
    /// 梁柱贴图宽度
    /// </summary>
    public int liangZhuTexProTexWidth { get; set; }

    /// <summary>
    /// 梁柱贴图高度
    /// </summary>
    public int liangZhuTexProTexHeight { get; set; }

    /// <summary>
    /// 挂装产品是否可以删除 0不可以1可以
    /// </summary>
    public int canDelete { get; set; }

    #region 顶线、踢脚线或柱子的方向（数据解析之后赋值）

    /// <summary>
    /// 所在柱子的GUID
    /// </summary>
    public string onZhuZiGUID { get; set; }

    /// <summary>
    /// 所在柱子的网格名称
    /// </summary>
    public string onZhuZiMeshName { get; set; }

    /// <summary>
    /// 挂柱子踢脚线的产品id
    /// </summary>
    public string zhuZiTiJiaoXianID { get; set; }

    /// <summary>
    /// 柱子踢脚线高度
    /// </summary>
    public int zhuZiTiJiaoXianHeight { get; set; }

    /// <summary>
    /// 挂柱子顶线的产品id
    /// </summary>
    public string zhuZiDingXianID { get; set; }

    /// <summary>
    /// 柱子顶线高度
    /// </summary>
    public int zhuZiDingXianHeight { get; set; }
    #endregion

    /// <summary>
    /// 柱子，踢脚线，顶线的材质颜色
    /// </summary>
    public string guiZaoNiSuCaiColor { get; set; }

    /// <summary>
    /// 柱子，踢脚线，顶线属于第几层
    /// </summary>
    public int GuiZaoNiLayer { get; set; }

    /// <summary>
    ///柱子，踢脚线，顶线的角度
    /// </summary>
    public double GuiZaoNiAngel { get; set; }

    /// <summary>
    /// 迷你版
    /// </summary>
    public bool isMiniVersion { get; set; }
}

/// <summary>
/// 迷你版模型再造材质
/// </summary>
public class RoomProductMiniModelChangeMat
{
    /// <summary>
    /// One material override for a named sub-model material. Offsets and angle follow the same
    /// meaning as in MyTextureDto.
    /// </summary>
    public RoomProductMiniModelChangeMat()
    {

    }

    public string subModelMatName { get; set; }

    public int matLibraryID { get; set; }

    public int matCategoryID { get; set; }

    public string DiffuseUrl { get; set; }

    public string RGBColor { get; set; }

    public int deffaultSizeWidth { get; set; }

    public int deffaultSizeHeight { get; set; }

    public int sizeWidth { get; set; }

    public int sizeHeight { get; set; }

    public double texOffsetX { get; set; }

    public double texOffsetY { get; set; }

    public double TexAngle { get; set; }
}

public class RelationProduct
{
    public RelationProduct()
    {
        // All identifiers default to 0, which stands for no linked product, model, texture or
        // price.
        ProductID = 0;
        RelationProductID = 0;
        ModelID = 0;
        TextureMakeUpID = 0;
        PriceID = 0;
    }

    /// <summary>
    /// 克隆
    /// </summary>
    /// <returns></returns>
    public RelationProduct Clone()
    {
        // This is a shallow copy of int fields, so it is fully independent.
        return (RelationProduct)this.MemberwiseClone();
    }

    /// <summary>
    /// 产品的id
    /// </summary>
    public int ProductID { get; set; }

    /// <summary>
    /// 关联的产品的ID
    /// </summary>
    public int RelationProductID { get; set; }

    /// <summary>
    /// 模型的ID
    /// </summary>
    public int ModelID { get; set; }

    /// <summary>
    /// 贴图ID
    /// </summary>
    public int TextureMakeUpID { get; set; }

    /// <summary>
    /// 价格的iD
    /// </summary>
    public int PriceID { get; set; }
}

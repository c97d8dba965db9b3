using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 智能房间排布的基类: AIRoomLivingroom / AIRoomMeeting / AIRoomRestaurant 继承它,
/// 构造时填好下面的字段, Builder() 排布主家具后依次调用地面天花、吊顶吊灯、墙面产品、窗帘这几步.
/// The steps and helpers here carry their signatures only (AI room furnishing, issue 13).
/// </summary>
public abstract class AIRoomBuilderBase
{
    /// <summary>房间里各墙的角色</summary>
    public enum DefaultWallType
    {
        ZuiChangQiang,
        LinChuangQiang_LiChuangJin,
        LinChuangQiang_LiChuangYuan,
        MenQiang,
        ChuangQiang,
        LinMenQiang_LiMenJin,
        LinMenQiang_LiMenYuan,
    }

    /// <summary>桌子周围椅子的摆法</summary>
    public enum TableAroundChairsType
    {
        CreateLeftRight,
        CreateUpDown,
    }

    protected HouseLayoutSolutionDto mAIHouseDto;
    protected RoomDto mAddRoomDto;
    protected RoomDto mAIRoomDto;
    protected List<Products> mAllProducts;
    protected List<string> mCreateProductIDs;
    protected List<string> mCreateDefProductGUID;
    protected string mAIRoomGUID;
    protected List<Vector2> curRoomPoints;
    protected bool isclockwise;

    public abstract void Builder();

    protected Dictionary<DefaultWallType, string> GetDefWallTypeByHouseProviderVersion1(RoomDto room)
    {
        return new Dictionary<DefaultWallType, string>();
    }

    protected Dictionary<DefaultWallType, string> GetDefWallTypeByHouseProviderVersion2(RoomDto room)
    {
        return new Dictionary<DefaultWallType, string>();
    }

    protected void createFloorAndCeilTex()
    {
    }

    protected void createDiaoDingAndDiaoDeng()
    {
    }

    protected void createWallPro()
    {
    }

    protected void createChuangLianPro()
    {
    }

    protected RoomProductDto createMainProDto(Vector2 pos, RoomProductDto srcPro, float angle)
    {
        return null;
    }

    protected void createProductsOnTheMainProduct(RoomProductDto srcMainPro, RoomProductDto mainProDto)
    {
    }

    protected void createMainProAroundShiPin(RoomProductDto srcMainPro, RoomProductDto mainProDto, int margin)
    {
    }

    protected RoomProductDto CreateZaoXingQiangOrChuangLianDto(Vector2 pos, RoomProductDto srcPro, RoomWallDto wall, float angle)
    {
        return null;
    }

    protected Vector2 GetStartPointExtendPointInRoom(Vector2 point, Vector2 wallPoint, float distance)
    {
        return point;
    }

    protected void createTableAroundChairs(RoomProductDto tableDto, RoomProductDto chairPro, TableAroundChairsType type, int tableMargin, int chairMargin)
    {
    }
}

// 设计场景（scene 1）用到的枚举

/// <summary>
/// 默认房型（移动端选择的房型序号直接转换成此枚举，-1为没有选择）
/// </summary>
public enum CreateRoomType
{
    RoomTypeNone,
    RoomTypeRect,
    RoomTypeL,
    RoomTypeConvex,
    RoomTypeLMirror,
    RoomTypeConvexMirror,
    RoomTypeConcave,
    RoomTypeCross,
}

/// <summary>
/// 应用模式
/// </summary>
public enum AppMode
{
    NormalMode,
    HomeMode,
}

/// <summary>
/// 自定义图片的铺法：居中、整铺、平铺
/// </summary>
public enum CustomImageType
{
    JuZhong,
    ZhengPu,
    PingPu,
}

/// <summary>
/// 数据的编辑状态（DeleteStatus 的值）
/// </summary>
public enum EditStateType
{
    Normal = 0,
    Delete = 1,
}

public enum DeleteStatusType
{
    Deleted = 1,
}

public enum DeleteStatuus
{
    delete = 1,
}

/// <summary>
/// 布置产品的删除状态
/// </summary>
public enum RoomProductDtoDeleteStatus
{
    current = 0,
}

/// <summary>
/// 2D手势类型
/// </summary>
public enum My2DFingerGestureType
{
    My2DFingerDown,
    My2DLongPress,
    My2DDoubleTap,
}

/// <summary>
/// 环绕产品的数量类型
/// </summary>
public enum ProNumberType
{
    otherCount,
}

/// <summary>
/// 门窗镜像状态（"a" + FlipStatus），依次循环
/// </summary>
public enum MirrorEnum
{
    a00,
    a01,
    a11,
    a10,
}

/// <summary>
/// 产品分类
/// </summary>
public enum ProduceSortList
{
    defaultCommon,
    defaultDiZhuanID,
    defaultShiPinID,
    defaultGuiZaoNiChanPin,
    defaultMenID,
    defaultChuangID,
    defaultWallHole,
    defaultDiaoDengID,
    defaultDiaoDing,
    defaultLiang,
    defaultZhuZi,
    defaultChaJi,
    defaultHuanRaoZhuo,
    defaultHuanRaoYi,
}

/// <summary>
/// 方案的绘图版本（HouseLayoutSolutionDto.ProviderVersion）：2为精确绘图，墙为NGUI UITexture
/// </summary>
public enum ProviderVersion
{
    Lanrotix = 2,
}

/// <summary>
/// 方案的绘图方式（HouseLayoutSolutionDto.ProviderType）：2为精确绘图引擎
/// </summary>
public enum ProviderType
{
    thegaia = 2,
}

/// <summary>
/// 环绕家具（椅子）在主产品（桌子）的哪一边
/// </summary>
public enum turnArroundDir
{
    UP,
    DOWN,
    LEFT,
    RIGHT,
}

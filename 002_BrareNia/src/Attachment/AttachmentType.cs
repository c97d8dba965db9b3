namespace BrareNia.Attachment
{
    /// <summary>
    /// 附着物类型枚举
    /// </summary>
    public enum AttachmentType
    {
        //双面附着物
        /// <summary>
        /// 门
        /// </summary>
        Door = 0,
        /// <summary>
        /// 普通窗
        /// </summary>
        Window = 1,
        /// <summary>
        /// 飘窗
        /// </summary>
        BayWindow = 2,
        /// <summary>
        /// 落地窗
        /// </summary>
        FrenchWindow = 3,
        /// <summary>
        /// L落地窗
        /// </summary>
        LBayWindow = 4,
        /// <summary>
        /// 洞口
        /// </summary>
        Pass = 5,
        /// <summary>
        /// 房间附着物
        /// </summary>
        RoomFloorMark = 6,

        /// <summary>
        /// 留言
        /// </summary>
        Comment = 7,

        /// <summary>
        /// 墙标
        /// </summary>
        WallMark = 8,
        /// <summary>
        /// 横梁
        /// </summary>
        Beam = 9,
        /// <summary>
        /// 门洞
        /// </summary>
        DoorWay = 10,
        /// <summary>
        /// L窗 (the app's L window)
        /// </summary>
        NominateWindow = 11,
        /// <summary>
        /// 飘窗 (the app's bay window)
        /// </summary>
        WindowBayN = 12,
        /// <summary>
        /// 转角飘窗 (the app's corner bay window)
        /// </summary>
        WindowBayCorner = 13,
        /// <summary>
        /// 窄平开窗户 (the app's narrow casement window)
        /// </summary>
        windowNarrowPingKaiChuangHu = 14,
    }
    /// <summary>
    /// Values follow declaration order and are saved by name, so renaming members breaks reading
    /// saved XML.
    /// </summary>
    public enum WallMarkType
    {
        /// <summary>
        /// 强电箱
        /// </summary>
        ForceElectricityBox,
        /// <summary>
        /// 弱电箱
        /// </summary>
        WeekElectricityBox,

        /// <summary>
        /// 暖气
        /// </summary>
        Radiator,
        /// <summary>
        /// 天然气表
        /// </summary>
        NaturalGasMeter,
        /// <summary>
        /// 壁挂炉
        /// </summary>
        HangingStove,
        /// <summary>
        /// 空调风口
        /// </summary>
        AirConditionVent,
        /// <summary>
        /// 开关
        /// </summary>
        Switch,
        /// <summary>
        /// 水表
        /// </summary>
        WaterMeter,
        /// <summary>
        /// 三孔插座
        /// </summary>
        ThreeHoles,
        /// <summary>
        /// 五孔插座
        /// </summary>
        FineHoles, 
        /// <summary>
        /// 有线电视
        /// </summary>
        CableTV,
        /// <summary>
        /// 网络插口
        /// </summary>
        NetWorkSocket,
        /// <summary>
        /// 墙柱
        /// </summary>
        WallColumn,
        /// <summary>
        /// 烟道
        /// </summary>
        Flue,

        /// <summary>
        /// Added last, keeping the numeric values of earlier members unchanged.
        /// </summary>
        WallBeam
    }
    public enum AttachmentExtendsRegion
    {
        GaiaRoom,
        GaiaWall
    }
}

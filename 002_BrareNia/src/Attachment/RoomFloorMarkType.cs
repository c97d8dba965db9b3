namespace BrareNia.Attachment
{
    /// <summary>
    /// 房间地标类型
    /// </summary>
    public enum RoomFloorMarkType
    {
        /// <summary>
        /// 座便下水口
        /// </summary>
        Toilet,
        /// <summary>
        /// 地漏
        /// </summary>
        Drain,
        /// <summary>
        /// 上水管
        /// </summary>
        UpWaterLevel,
        /// <summary>
        /// 下水管
        /// </summary>
        LowWaterLevel,
        /// <summary>
        /// 通气
        /// </summary>
        Pipe,
        /// <summary>
        /// 横梁
        /// </summary>
        Pillar,
    }
}

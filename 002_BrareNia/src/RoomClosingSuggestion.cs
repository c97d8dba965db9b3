using System.Collections.Generic;

namespace BrareNia
{
    /// <summary>
    /// 闭合建议
    /// </summary>
    public class RoomClosingSuggestion
    {
        /// <summary>
        /// 建议闭合的线条
        /// </summary>
        public List<GaiaWall> Lines { get; set; }
    }
}

using UnityEngine;
using Dest.Math;

namespace BrareNia
{
    /// <summary>
    /// Result of a perpendicular search; when HasFoundPerpendicular is false, Distance and
    /// VerticalPoint may carry no meaning.
    /// </summary>
    public class VerticalResult
    {
        /// <summary>
        /// 距离
        /// </summary>
        public float Distance { get; set; }
        /// <summary>
        /// 是否找到垂点
        /// </summary>
        public bool HasFoundPerpendicular { get; set; }
        /// <summary>
        /// 垂点的坐标
        /// </summary>
        public Vector3 VerticalPoint { get; set; }
    }
}

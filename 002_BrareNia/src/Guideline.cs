/*
 * Plain data holders for layout geometry: a point tagged with a direction, a pairing of a box
 * point with a line point and their distance, and a line segment.
 */
using UnityEngine;
using BrareNia;
namespace BrareNia
{
    /// <summary>
    /// 盒位置点
    /// </summary>
    public class BoxPoint
    {
        public DirectionType PositionType { get; set; }
        public Vector3 Point { get; set; }
    }
    public class BoxPointToLine
    {
        public DirectionType PositionType { get; set; }
        public Vector3 BoxPoint { get; set; }
        public Vector3 LinePoint { get; set; }
        public float Distance { get; set; }
    }
    /// <summary>
    /// 辅助线
    /// </summary>
    public class CadLine
    {
        public Vector3 startPoint { get; set; }
        public Vector3 endPoint { get; set; }
    }
}

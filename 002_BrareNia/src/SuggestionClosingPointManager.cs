/*
 * Proposes points that could close an open room drawn from FromPoint to ToPointF. The candidates
 * are the two other corners of the axis-aligned rectangle spanned by those points, plus ToPointF
 * itself for a direct close. A candidate is kept only if the edges it adds cross no wall of the
 * DataContext and the room's outline does not enclose any of the room's closing points.
 * GetSuggestionPoints drives this: it calls CanSuggetioPoint for each corner and
 * CanSuggetionFromPointAndToPoing for the direct line, and both use GetIsIntersection on the x-z
 * plane.
 */
using Dest.Math;
using System.Collections.Generic;
using UnityEngine;

namespace BrareNia
{
    /// <summary>
    /// 闭合建议管理
    /// </summary>
    public class SuggestionClosingPointManager
    {
        public DataContext DataContext { get; private set; }
        /// <summary>
        /// 起点
        /// </summary>
        public Vector3 FromPoint { get; private set; }
        /// <summary>
        /// 闭合点
        /// </summary>
        public Vector3 ToPointF { get; private set; }
        /// <summary>
        /// 房间
        /// </summary>
        public GaiaRoom Room { get; private set; }
        public SuggestionClosingPointManager(DataContext dataContext,GaiaRoom room,Vector3 fromPoint, Vector3 toPointF)
        {
            DataContext = dataContext;
            FromPoint = fromPoint;
            ToPointF = toPointF;
            Room = room;
        }

        /// <summary>
        /// 得到建议坐标的值
        /// </summary>
        public List<Vector3> GetSuggestionPoints(out bool isAntiClockwise)
        {
            isAntiClockwise= false;
            List<Vector3> pointFs = new List<Vector3>();
            // Nothing is suggested when the two points share an x or a z, or when the room is
            // already closed. For example, (0,0,0) to (0,0,5) share x, so an empty list is
            // returned.
            if (!(FromPoint.x != ToPointF.x && FromPoint.z != ToPointF.z) || Room.IsClosed)
            {
                return pointFs;
            }
            //结果集
            Vector3 p0 = FromPoint;
            Vector3 p1 = new Vector3();
            Vector3 p2 = ToPointF;
            Vector3 p3 = new Vector3();
            // For example, FromPoint (0,_,0) and ToPointF (4,_,3) give p1 = (0,0,3) and p3 =
            // (4,0,0).
            _InitPoints(ref p0, ref p1, ref p2, ref p3);
             bool isClockwise = false;
            if (CanSuggetioPoint(p1, p0,p2, out isClockwise ))
            {
                pointFs.Add(p1);
            }
             bool isClockwise2 = false;
            if (CanSuggetioPoint(p3, p0, p2, out isClockwise2))
            {
                pointFs.Add(p3);
            }

             bool isClockwise3 = false;
            if (CanSuggetionFromPointAndToPoing(FromPoint,ToPointF, out isClockwise3))
            {
                pointFs.Add(ToPointF);
            }

            // isAntiClockwise is reported only when no candidate survived and at least one check
            // failed because a closing point lay inside the outline; a wall crossing alone never
            // sets it.
            if (pointFs.Count==0)
            {
                if (isClockwise3 || isClockwise || isClockwise2)
                {
                    isAntiClockwise = true;
                }
            }

            return pointFs;
        }

        //根据起始点的坐标，赋值闭合坐标
        private void _InitPoints(ref Vector3 p0,ref Vector3 p1,ref Vector3 p2,ref Vector3 p3)
        {
            //闭合点的下的临时值
            float leftTopX = p0.x;
            float leftTopY = p0.z;

            //闭合点的右的临时值
            float rightTopX = p2.x;
            float rightTopY = p2.z;

            // p1 takes FromPoint's x and ToPointF's z, and p3 the reverse; y stays 0 for both
            // because only x and z are assigned.
            p1.x = leftTopX;
            p1.z = rightTopY;

            p3.x = rightTopX;
            p3.z = leftTopY;
        }
   
        /// <summary>
        /// 判断点是否能够建议添加
        /// </summary>
        public bool CanSuggetioPoint(Vector3 point, Vector3 p1,Vector3 p2, out bool isAntiClockwise)
        {
            isAntiClockwise = false;
            List<GaiaWall> walls = this.DataContext.GetWalls();
            // Both new edges, point to p1 and point to p2, are tested against every wall, and a
            // single crossing rejects the candidate.
            foreach (var item in walls)
            {
                bool isIntersection = GetIsIntersection(item, point,p1);
                if (isIntersection)
                {
                    return false;
                }
            }

            foreach (var item in walls)
            {
                bool isIntersection = GetIsIntersection(item, point, p2);
                if (isIntersection)
                {
                    return false;
                }
            }

            var points= Room.GetPoints();
            List<Vector3> val= new List<Vector3>();
            points.ForEach(a => val.Add(a.ToVector3()));

            // The candidate is appended to the room's outline, so the test asks whether the
            // enlarged polygon would contain a closing point.
            val.Add(new Vector3(point.x, point.y, point.z));

            //如果不是逆时针，则返回False
            bool isIn = false;
            for (int i = 0; i < Room.ClosingPoints.Count; i++)
            {
                var pp = Room.ClosingPoints[i];
                if (pp.IsInPolygon(val))
                {
                    //只要不在逆时针的位置，则不满足相同的点
                    isIn = true;
                    //标识为逆时针
                    isAntiClockwise = true;
                    break;
                }
            }

            if (isIn)
                return false;

           return true;
        }

        /// <summary>
        /// 判断点是否能够建议添加
        /// </summary>
        public bool CanSuggetionFromPointAndToPoing(Vector3 fromPoint,Vector3 toPoint, out bool isAntiClockwise)
        {
            isAntiClockwise = false;
            List<GaiaWall> walls = this.DataContext.GetWalls();
            foreach (var item in walls)
            {
                bool isIntersection = GetIsIntersection(item, fromPoint, toPoint);
                if (isIntersection)
                {
                    return false;
                }
            }

            // Unlike CanSuggetioPoint, the room's outline is tested as it is, with no point
            // appended.
            var points = Room.GetPoints();
            List<Vector3> val = new List<Vector3>();
            points.ForEach(a => val.Add(a.ToVector3()));

            //如果不是逆时针，则返回False
            bool isIn = false;
            for (int i = 0; i < Room.ClosingPoints.Count; i++)
            {
                var pp = Room.ClosingPoints[i];
                if (pp.IsInPolygon(val))
                {
                    //只要不在逆时针的位置，则不满足相同的点
                    isAntiClockwise = true;
                    isIn = true;
                    break;
                }
            }
            if (isIn)
                return false;

            return true;
        }


        /// <summary>
        /// 判断是否相交
        /// </summary>
        private bool GetIsIntersection(GaiaWall wall, Vector3 p0, Vector3 p1)
        {
            // Both the wall and the candidate edge are projected onto the x-z plane, and y is
            // dropped.
            Vector2 v0 = new Vector2(wall.StartingPoint.ToVector3().x, wall.StartingPoint.ToVector3().z);
            Vector2 v1 = new Vector2(wall.EndingPoint.ToVector3().x, wall.EndingPoint.ToVector3().z);
            Vector2 v2 = new Vector2(p0.x, p0.z);
            Vector2 v3 = new Vector2(p1.x, p1.z);
            Segment2 segment1 = new Segment2(v0, v1);
            Segment2 segment2 = new Segment2(v2, v3);
            Segment2Segment2Intr result;
            bool isIn = Intersection.FindSegment2Segment2(ref segment1, ref segment2, out result);
            if (isIn)
            {
                //这里是判断当2个线交叉的时候，判断是否是相交
                if (result.IntersectionType == IntersectionTypes.Point)
                {
                    //这里判断如果2个相交点是带入直线的值的话，那么也判断为不想交
                    if (Vector2.Distance(result.Point0, v0) < 1 || Vector2.Distance(result.Point0, v1) < 1 || Vector2.Distance(result.Point0, v2) < 1 || Vector2.Distance(result.Point0, v3) < 1)
                    {
                        return false;
                    }
                    return true;
                }
                else if (result.IntersectionType == IntersectionTypes.Segment)
                {
                    //这里判断如果2个相交点是带入直线的值的话，那么也判断为不想交
                    if (Vector2.Distance(result.Point0, result.Point1) < 1)
                    {
                        return false;
                    }

                    return true;
                }
            }

            // Any other intersection type, or no intersection at all, counts as not crossing.
            return false;
        }
    }
}

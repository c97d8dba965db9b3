/*
 * Tests whether two segments cross when projected onto the XZ plane and returns the crossing
 * point. It uses cross products, each twice a signed triangle area, to check that each segment's
 * endpoints lie strictly on opposite sides of the other segment's line. Process only reads the
 * four endpoints set by the constructor; a failed test yields IsIntersected false and a zero
 * point.
 */
using UnityEngine;

namespace BrareNia.Helps
{
    /// <summary>
    /// 空间两个线段是否相交的计算结果
    /// </summary>
    public class IntersectionPointCalculatedResult
    {
        /// <summary>
        /// 两条是否相交
        /// </summary>
        public bool IsIntersected { get; set; }

        /// <summary>
        /// 交点
        /// </summary>
        public Vector3 IntersectionPoint { get; set; }
    }

    /// <summary>
    /// 空间中，两个线段相交的处理类
    /// </summary>
    public class IntersectionPointCalculator
    {
        /// <summary>
        /// Only x and z of these points enter the test; the y of Line1StartPoint becomes the y of
        /// the result.
        /// </summary>
        protected Vector3 Line1EndPoint { get; private set; }
        protected Vector3 Line1StartPoint { get; private set; }
        protected Vector3 Line2StartPoint { get; private set; }
        protected Vector3 Line2EndPoint { get; private set; }

        public IntersectionPointCalculator(Vector3 line1Start, Vector3 line1End, Vector3 line2Start,
            Vector3 line2End)
        {
            Line1StartPoint = line1Start;
            Line1EndPoint = line1End;
            Line2StartPoint = line2Start;
            Line2EndPoint = line2End;
        }

        public IntersectionPointCalculatedResult Process()
        {
            var result = new IntersectionPointCalculatedResult();
            result.IsIntersected = true;

            // yyy1 is the cross product of (Line1Start − Line2Start) and (Line1End − Line2Start);
            // its sign tells which side of segment 1's line Line2Start lies on, and yyy2 does the
            // same for Line2End.
            var yyy1 = (Line1StartPoint.x - Line2StartPoint.x) * (Line1EndPoint.z - Line2StartPoint.z) -
                       (Line1StartPoint.z - Line2StartPoint.z) * (Line1EndPoint.x - Line2StartPoint.x);

            var yyy2 = (Line1StartPoint.x - Line2EndPoint.x) * (Line1EndPoint.z - Line2EndPoint.z) -
                       (Line1StartPoint.z - Line2EndPoint.z) * (Line1EndPoint.x - Line2EndPoint.x);

            // A product of zero or more means both ends lie on one side or one touches the line,
            // so touching endpoints and collinear overlap count as no intersection.
            if (yyy1 * yyy2 >= 0)
            {
                result.IntersectionPoint = new Vector3(0, 0);
                result.IsIntersected = false;
            }

            //yyy3的算法：将另一次的差带入点1，根据点1，可以得出差带入EndPoint的值
            var yyy3 = (Line2StartPoint.x - Line1StartPoint.x) * (Line2EndPoint.z - Line1StartPoint.z) -
                       (Line2StartPoint.z - Line1StartPoint.z) * (Line2EndPoint.x - Line1StartPoint.x);

            //yyy4的算法：根据yyy1,yyy2推导而出，与yyy3是同样的算法
            var yyy4 = yyy3 + yyy1 - yyy2;

            if (yyy3 * yyy4 >= 0)
            {
                result.IntersectionPoint = new Vector3(0, 0);
                result.IsIntersected = false;
            }

            // The point is computed only when yyy1 and yyy2 have strictly opposite signs, so yyy2
            // − yyy1 is nonzero. Example: with segment 1 from (0,0) to (2,0) and segment 2 from
            // (1,−1) to (1,1) in x,z, yyy1 = −2, yyy2 = 2 and yyy3 = 2, so f = 0.5 and the point
            // is (1, y, 0).
            if (result.IsIntersected)
            {
                //计算交点
                var f = yyy3 / (yyy2 - yyy1);
                //比如递增x
                var yyy5 = f * (Line1EndPoint.x - Line1StartPoint.x);
                //比如递增z
                var yyy6 = f * (Line1EndPoint.z - Line1StartPoint.z);

                //点的值 = 起点值 + 递增值
                result.IntersectionPoint = new Vector3(Line1StartPoint.x + yyy5, Line1StartPoint.y,
                    Line1StartPoint.z + yyy6);
            }

            return result;
        }
    }
}

/*
 * Produces CAD line segments outlining a set of rooms in the x–z plane. Each room's points are
 * shifted by offset into a closed loop, and the loop's edges become lines. Where loops of two
 * rooms cross, the crossed edges are replaced by their pieces between crossings. With more than
 * one room, any line whose midpoint lies inside any loop is dropped. Crossings come from a
 * bounding-box test, a straddle test and a closed-form intersection, with the zero vector meaning
 * no crossing; GetPolygonFourPoints reduces the lines to their bounding rectangle.
 */
using System.Collections.Generic;
using BrareNia.Attachment;
using UnityEngine;
using System;
using System.Linq;

namespace BrareNia
{
    public class CadDrawHelp
    {
        /// <summary>
        /// Rooms to outline; GetCadLines iterates it, so it must hold a list before that call.
        /// </summary>
        public List<GaiaRoom> rooms { get; set; } = null;
        /// <summary>
        /// Distance each outline vertex is moved from its two edge lines; whether that is outward
        /// or inward depends on the winding of the room's points, as traced at KuozhanDuoBianXing.
        /// </summary>
        public int offset { get; set; } = 0;

        public CadDrawHelp(List<GaiaRoom> rooms,int offset)
        {
            this.rooms = rooms;
            this.offset = offset;
        }

       

        /// <summary>
        /// Returns the outline after offsetting, splitting at crossings and dropping inner pieces;
        /// rooms are compared pairwise (i &lt; j), so a single room yields just its offset loop.
        /// </summary>
        public List<CadLine> GetCadLines()
        {
            var points2Dlist = new List<List<Vector3>>();

            foreach (var item in rooms)
            {
                var points = item.GetV3Points();
                // A vertex whose adjacent edges are collinear is left out by the offset, so a loop
                // can have fewer points than its room.
                var kuoPoints = KuozhanDuoBianXing(points);
                points2Dlist.Add(kuoPoints);
            }


            var lines = new List<CadLine>();
            for (int i = 0; i < points2Dlist.Count(); i++)
            {
                var item = points2Dlist[i];
                for (int j = 0; j < item.Count(); j++)
                {
                    var startP = item[j];
                    // The last vertex joins back to the first, so a loop of n points gives n
                    // lines.
                    var endP = item[j == item.Count() - 1 ? 0 : j + 1];
                    var cadLine = new CadLine();
                    cadLine.startPoint = startP;
                    cadLine.endPoint = endP;
                    lines.Add(cadLine);
                }
            }

            // Snapshot of the uncut edges: the crossing pass removes lines and adds pieces, and
            // the match below scans this unchanging copy instead.
            var tempLines = new List<CadLine>();
            tempLines.AddRange(lines);



            for (int i = 0; i < points2Dlist.Count(); i++)
            {
                var item = points2Dlist[i];
                for (int j = i + 1; j < points2Dlist.Count(); j++)
                {
                    var StartLast = points2Dlist[j];
                    var intersectionList = new List<Vector3>();
                    var intersectionCadLines = new List<List<CadLine>>();
                    if (points2Dlist.Count() > 1)
                    {
                        for (int z = 0; z < item.Count(); z++)
                        {
                            var end = (z + 1) % item.Count();


                            for (int k = 0; k < StartLast.Count(); k++)
                            {
                                var start1End = (k + 1) % StartLast.Count();
                                var crossPoint = GetCrossPoint2D(item[z], item[end], StartLast[k], StartLast[start1End]);
                                // GetCrossPoint2D returns the zero vector when segments do not
                                // cross, so the zero vector is read as no intersection; a real
                                // crossing at the origin is skipped too.
                                if (crossPoint.x == 0 && crossPoint.z == 0)
                                {
                                    continue;
                                }
                                else
                                {
                                    // Only x and z are copied, so the crossing and the pieces cut
                                    // at it have y = 0.
                                    var corssPoint1 = new Vector3();
                                    corssPoint1.x = crossPoint.x;
                                    corssPoint1.z = crossPoint.z;
                                    intersectionList.Add(corssPoint1);

                                    //构成交若的两条线
                                    var lineBreakdition = new List<CadLine>();
                                    var one = new CadLine();
                                    one.startPoint = item[z];
                                    one.endPoint = item[end];

                                    var two = new CadLine();
                                    two.startPoint = StartLast[k];
                                    two.endPoint = StartLast[start1End];

                                    lineBreakdition.Add(one);
                                    lineBreakdition.Add(two);

                                    // intersectionCadLines[l] holds the two edges that cross at
                                    // intersectionList[l]; the split pass below relies on the two
                                    // lists staying index-aligned.
                                    intersectionCadLines.Add(lineBreakdition);

                                    // Each crossed edge is removed from lines by matching its x
                                    // and z endpoints against the snapshot; its pieces are added
                                    // back below.
                                    for (int a = 0; a < tempLines.Count(); a++)
                                    {
                                        var aLine = tempLines[a];
                                        if (aLine.startPoint.x == one.startPoint.x && aLine.startPoint.z == one.startPoint.z &&
                                            aLine.endPoint.x == one.endPoint.x && aLine.endPoint.z == one.endPoint.z)
                                        {
                                            lines.Remove(aLine);
                                        }
                                        if (aLine.startPoint.x == two.startPoint.x && aLine.startPoint.z == two.startPoint.z &&
                                            aLine.endPoint.x == two.endPoint.x && aLine.endPoint.z == two.endPoint.z)
                                        {
                                            lines.Remove(aLine);
                                        }
                                    }
                                }

                            }
                        }
                        for (int l = 0; l <intersectionList.Count(); l++)
                        {
                            var itemPoint = intersectionList[l];
                            var itemLines = intersectionCadLines[l];

                            // Each crossed edge is split at its crossing points into pieces, so
                            // the parts inside the other room can be dropped below.
                            foreach (var aline in itemLines)
                            {
                                var newLineOne = new CadLine();
                                // Example: edge (0,0)–(10,0) crossed at x = 3 and x = 7. At 3 the
                                // pieces are 0–3 and 3–7; at 7 they are 3–7 and 7–10. First pieces
                                // are always added, second ones only when they reach the edge end,
                                // so 0–3, 3–7 and 7–10 each appear once.
                                newLineOne.startPoint = NearestCrossOnEdge(intersectionList, intersectionCadLines, aline, itemPoint, false);
                                newLineOne.endPoint = itemPoint;
                                var newLineTwo = new CadLine();
                                newLineTwo.startPoint = itemPoint;
                                newLineTwo.endPoint = NearestCrossOnEdge(intersectionList, intersectionCadLines, aline, itemPoint, true);

                                lines.Add(newLineOne);
                                // A second piece that stops at a later crossing is that crossing's
                                // first piece, so adding it here would duplicate it.
                                if (newLineTwo.endPoint.Equals(aline.endPoint))
                                {
                                    lines.Add(newLineTwo);
                                }
                            }

                        }
                    }
                }
            }


            //是否有多个房子 需要进行线条 里面线的删除
            if (points2Dlist.Count() > 1)
            {
                var tempLines1 = new List<CadLine>();
                tempLines1.AddRange(lines);
                for (int i = 0; i < tempLines1.Count(); i++)
                {
                    var itempLines = tempLines1[i];
                    var centerPoint = GetPointCenter(itempLines.startPoint, itempLines.endPoint);
                    for (int j = 0; j < points2Dlist.Count(); j++)
                    {
                        var jItemPoint = points2Dlist[j];
                        // Points on an outline count as outside, so a line on its own room's edge
                        // survives that room's test; it goes only if its midpoint is strictly
                        // inside some loop.
                        var isBool = Point2DIsInRectTest(jItemPoint, centerPoint);
                        if (isBool)
                        {
                            lines.Remove(itempLines);
                        }
                    }
                    
                }

            }


            return lines;
        }

        /// <summary>
        /// Bounding rectangle taken from the start point of each line that GetCadLines returns; an
        /// empty result gives four zero corners.
        /// </summary>
        public List<Vector3> GetPolygonFourPoints()
        {
            var cadLines = this.GetCadLines();
            var points2Ds = new List<Vector3>();
            for(int i = 0; i < cadLines.Count(); i++)
            {
                var item = cadLines[i];
                points2Ds.Add(item.startPoint);
            }
            var points = ReturnFourPoint2D(points2Ds);
            return points;

        }
        /// <summary>
        /// Orders points by x alone, to find the smallest and largest x.
        /// </summary>
        public class Point2DxComparer : IComparer<Vector3>
        {
            public int Compare(Vector3 p1, Vector3 p2)
            {
                return p1.x.CompareTo(p2.x);
            }
        }

        /// <summary>
        /// Orders points by z alone; z serves as the plane's second axis.
        /// </summary>
        public class Point2DyComparer : IComparer<Vector3>
        {
            public int Compare(Vector3 p1, Vector3 p2)
            {
                return p1.z.CompareTo(p2.z);
            }
        }

        // Returns the crossing on the same edge nearest to itemPoint on the given side, or the
        // edge end on that side when there is none.
        private static Vector3 NearestCrossOnEdge(List<Vector3> points, List<List<CadLine>> cadLines, CadLine aline, Vector3 itemPoint, bool forward)
        {
            // Positions along the edge are dot products with the unscaled edge vector, so the
            // start is 0 and the end is the squared length; t0 is itemPoint's position.
            var dir = aline.endPoint - aline.startPoint;
            var t0 = dir.x * (itemPoint.x - aline.startPoint.x) + dir.z * (itemPoint.z - aline.startPoint.z);
            var result = forward ? aline.endPoint : aline.startPoint;
            // The search starts at the edge end (forward) or start (backward), so a crossing
            // replaces it only if it lies strictly between itemPoint and that end.
            var best = forward ? dir.x * dir.x + dir.z * dir.z : 0f;
            for (int m = 0; m < points.Count(); m++)
            {
                foreach (var other in cadLines[m])
                {
                    if (other.startPoint.x == aline.startPoint.x && other.startPoint.z == aline.startPoint.z &&
                        other.endPoint.x == aline.endPoint.x && other.endPoint.z == aline.endPoint.z)
                    {
                        var t = dir.x * (points[m].x - aline.startPoint.x) + dir.z * (points[m].z - aline.startPoint.z);
                        if (forward ? (t > t0 && t < best) : (t < t0 && t > best))
                        {
                            best = t;
                            result = points[m];
                        }
                    }
                }
            }
            return result;
        }

        public static Vector3 GetPointCenter(Vector3 a,Vector3 b)
        {
            var vector =new Vector3();
            vector.x = (a.x + b.x) / 2f;
            vector.z = (a.z + b.z) / 2f;
            return vector;


        }

        /// <summary>
        /// Winding test: sums the signed angle each edge subtends at pt, about ±2π inside and 0
        /// outside, so any nonzero rounded multiple of π means inside; a point on an edge returns
        /// false.
        /// </summary>
        public static bool Point2DIsInRectTest(List<Vector3> Point2Ds, Vector3 pt)
        {
            float x = pt.x;
            float y = pt.z;

            double nAngle = 0.0;
            string _string;
            // j trails i by one, so the first pass handles the closing edge from the last vertex
            // to the first.
            for (int i = 0, j = Point2Ds.Count() - 1; i < Point2Ds.Count(); j = i++)
            {
                float poly_x = Point2Ds[i].x;
                float poly_y = Point2Ds[i].z;
                float poly_x_j = Point2Ds[j].x;
                float poly_y_j = Point2Ds[j].z;


                // A point on this edge (within the on-line tolerance, so float rounding does not
                // miss it) is not inside.
                if (new Vector3(poly_x, 0, poly_y).CheckPointInSegment(new Vector3(poly_x_j, 0, poly_y_j), new Vector3(x, 0, y)))
                {
                    return false;
                }

                // Brings the difference back into the range −π to π so each edge adds its smaller
                // signed angle instead of a full-turn jump.
                double dx = Math.Atan2(poly_y - y, poly_x - x) - Math.Atan2(poly_y_j - y, poly_x_j - x);
                if (dx >= Math.PI)
                    dx -= 2 * Math.PI;
                else if (dx <= -Math.PI)
                    dx += 2 * Math.PI;

                nAngle += dx;
            }

            _string = Math.Round(nAngle / Math.PI) == 0 ? "out" : "in"; ;
            if (_string == "out")
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// Corners of the x–z bounding box. The input list is sorted in place, so the caller sees
        /// its order changed; an empty list gives four zero corners, as FirstOrDefault yields the
        /// default Vector3.
        /// </summary>
        public List<Vector3> ReturnFourPoint2D(List<Vector3> lastPoint2Ds)
        {
            var returnPoints = new List<Vector3>();
            //先归到x轴得最小值最大值
            lastPoint2Ds.Sort(new Point2DxComparer());
            var minx = lastPoint2Ds.FirstOrDefault().x;
            var maxx = lastPoint2Ds.LastOrDefault().x;
            //接下来排序找到y轴的最小值和最大值
            lastPoint2Ds.Sort(new Point2DyComparer());
            var miny = lastPoint2Ds.FirstOrDefault().z;
            var maxy = lastPoint2Ds.LastOrDefault().z;

            var oneP = new Vector3();
            oneP.x = minx;
            oneP.z = maxy;

            var twoP = new Vector3();
            twoP.x = maxx;
            twoP.z = maxy;

            var threeP = new Vector3();
            threeP.x = minx;
            threeP.z = miny;

            var fourP = new Vector3();
            fourP.x = maxx;
            fourP.z = miny;

            // Corners go around the rectangle: (minx,maxy), (maxx,maxy), (maxx,miny), (minx,miny).
            returnPoints.Add(oneP);
            returnPoints.Add(twoP);
            returnPoints.Add(fourP);
            returnPoints.Add(threeP);

            return returnPoints;
        }

        /// <summary>
        /// Inclusive comparisons, so boxes that only touch still count as overlapping.
        /// </summary>
        public static bool IsRectCross(Vector3 p1, Vector3 p2, Vector3 q1, Vector3 q2)
        {
            // 快速排斥实验
            bool ret = Math.Min(p1.x,p2.x) <= Math.Max(q1.x,q2.x)
              && Math.Min(q1.x,q2.x) <= Math.Max(p1.x,p2.x)
              && Math.Min(p1.z,p2.z) <= Math.Max(q1.z,q2.z)
              && Math.Min(q1.z,q2.z) <= Math.Max(p1.z,p2.z);

            return ret;
        }

        /// <summary>
        /// Each expression is twice the signed area of a triangle, telling which side of one
        /// segment's line an endpoint of the other lies on; segments cross when both tests find
        /// opposite sides, or all four points are collinear.
        /// </summary>
        public static bool IsLineSegmentCross(Vector3 pFirst1, Vector3 pFirst2, Vector3 pSecond1, Vector3 pSecond2)
        {
            //跨立试验
            long line1, line2;
            // Casting to long truncates toward zero, so areas smaller than 1 in size count as 0.
            line1 = (long)(pFirst1.x * (pSecond1.z - pFirst2.z) + pFirst2.x * (pFirst1.z - pSecond1.z) + pSecond1.x * (pFirst2.z - pFirst1.z));
            line2 = (long)(pFirst1.x * (pSecond2.z - pFirst2.z) + pFirst2.x * (pFirst1.z - pSecond2.z) + pSecond2.x * (pFirst2.z - pFirst1.z));

            // XOR of two longs is non-negative when their signs match: −3 and 4 give a negative
            // result, while 0 and 5 do not, so an endpoint merely touching the other line is no
            // crossing.
            if ((line1 ^ line2) >= 0 && !(line1 == 0 && line2 == 0))
            {
                return false;
            }
            line1 = (long)(pSecond1.x * (pFirst1.z - pSecond2.z) + pSecond2.x * (pSecond1.z - pFirst1.z) + pFirst1.x * (pSecond2.z - pSecond1.z));
            line2 = (long)(pSecond1.x * (pFirst2.z - pSecond2.z) + pSecond2.x * (pSecond1.z - pFirst2.z) + pFirst2.x * (pSecond2.z - pSecond1.z));

            return (line1 ^ line2) < 0 || (line1 == 0 && line2 == 0);
        }

        /// <summary>
        /// Example: (0,0)–(10,10) and (0,10)–(10,0) give x = −1000 / −200 = 5 and z = 1000 / 200 =
        /// 5; a failed box or straddle test returns the zero vector.
        /// </summary>
        public static Vector3 GetCrossPoint2D(Vector3 p1, Vector3 p2, Vector3 q1, Vector3 q2)
        {
            Vector3 ptCross = new Vector3();

            if (IsRectCross(p1, p2, q1, q2))
            {
                if (IsLineSegmentCross(p1, p2, q1, q2))
                {
                    float k = (q2.x - q1.x) * (p1.z - p2.z) - (p2.x - p1.x) * (q1.z - q2.z);//分母
                    float t = (p1.z - q1.z) * (p2.x - p1.x) * (q2.x - q1.x) + q1.x * (q2.z - q1.z) * (p2.x - p1.x) - p1.x * (p2.z - p1.z) * (q2.x - q1.x);
                    float xCross = t / k;

                    k = (p1.x - p2.x) * (q2.z - q1.z) - (p2.z - p1.z) * (q1.x - q2.x);//分母
                    t = p2.z * (p1.x - p2.x) * (q2.z - q1.z) + (q2.x - p2.x) * (q2.z - q1.z) * (p1.z - p2.z) - q2.z * (q1.x - q2.x) * (p2.z - p1.z);
                    float zCross = t / k;
                    // Both denominators are the same determinant with opposite sign, zero for
                    // parallel lines, so this check keeps the zero vector then.
                    if (k != 0)
                    {
                        ptCross = new Vector3();
                        ptCross.x = xCross;
                        ptCross.z = zCross;
                    }
                }
            }

            return ptCross;
        }

        #region 多边形扩展出多边形的最外延 //本项目中的offset: 计算点到 通过按顺时针或逆时针排序点生成的直线距离
        /// <summary>
        /// Moves each vertex to the point offset away from both adjacent edge lines. Offset 2,
        /// square (0,0),(10,0),(10,10),(0,10), vertex (0,0): incoming unit edge (0,−1), outgoing
        /// (1,0), cross 1, giving (0,0) + (1,1)·2 = (2,2), inside; the reverse order gives cross −1
        /// and (−2,−2), outside.
        /// </summary>
        public List<Vector3> KuozhanDuoBianXing(List<Vector3> lastPoint2Ds)
        {
            var edges = new List<Vector3>();
            var unitEdges = new List<Vector3>();
            var expandedPoints = new List<Vector3>();
            var n = lastPoint2Ds.Count();
            for (int i = 0;i< n; i++)
            {
                edges.Add(lastPoint2Ds[i == lastPoint2Ds.Count() - 1 ? 0 : i + 1] - lastPoint2Ds[i]);
            }
            for (int i = 0; i < edges.Count(); i++)
            {
                float ep = (float)Math.Sqrt(edges[i].x * edges[i].x + edges[i].z * edges[i].z);
                ep = 1 / ep;
                var pt = edges[i] * ep;
                unitEdges.Add(pt);
            }

            //偏移距离
            var dd = this.offset;
            for (var i = 0; i < n; i++) {
                var i1 = i == 0 ? n - 1 : i - 1;
                var i2 = i;
                var ct = xlJi(unitEdges[i1], unitEdges[i2]);
                // Collinear neighbouring edges give a cross product of 0, and that vertex is left
                // out.
                if (ct != 0) {
                    // Dividing by the cross product, the sine of the turn, lengthens the shift at
                    // sharp corners so the point still sits offset from both edge lines.
                    var s = dd / ct;

                    var pt1 = unitEdges[i2] - unitEdges[i1];
                    var pt2 = lastPoint2Ds[i] + pt1 * s;
                    expandedPoints.Add(pt2);
                    Console.WriteLine("xx=="+pt2.x+"--y=="+pt2.z);

                }
            }
            return expandedPoints;
        }

        /// <summary>
        /// 2D cross product in x–z; with x right and z up it is positive when b turns
        /// counterclockwise from a, e.g. (1,0) then (0,1) gives 1.
        /// </summary>
        public static float xlJi(Vector3 a, Vector3 b)
        {
            float cross = a.x * b.z - a.z * b.x;
            return cross;

        }
        #endregion
    }
}

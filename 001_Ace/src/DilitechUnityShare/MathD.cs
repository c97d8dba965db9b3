// DilitechUnityShare.MathD: the maker's plane geometry for the 2D floor plan (the x/y plane of the
// plan layer, in plan units; y up). Only the members the app calls. Angles are in degrees unless
// the parameter says radians.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DilitechUnityShare
{
	public class MathD
	{
		/// <summary>两墙夹角下限(度): a smaller angle between two walls folds one onto the other.</summary>
		public float twolineAngle;
		/// <summary>两点最小距离(墙宽): shorter walls are not made; half of it is the merge distance.</summary>
		public float twoPointDis;

		const float onLineDis = 0.1f;	// 点在线上的误差
		const float alignDis = 10f;	// 水平/竖直对齐的误差

		public void startMathD()
		{
			twolineAngle = 10f;
			twoPointDis = 20f;
		}

		/// <summary>字符串转float, 0 when it is not a number.</summary>
		public float StringToFloat(string str)
		{
			float result;
			float.TryParse(str, out result);
			return result;
		}

		public float DistanceLine(Vector2 a, Vector2 b)
		{
			return Vector2.Distance(a, b);
		}

		public double GetLineDistanceByDoubleNum(double x1, double y1, double x2, double y2)
		{
			return Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
		}

		public Vector2 GetCenterPoint(Vector2 a, Vector2 b)
		{
			return (a + b) / 2f;
		}

		/// <summary>
		/// 线的角度: direction of the vector a - b (from b towards a), 0..360 from +x counter-clockwise.
		/// Rotating a line object by it + 180 lays it from a to b.
		/// </summary>
		public float anglefromLine(Vector2 a, Vector2 b)
		{
			float angle = (float)(Math.Atan2(a.y - b.y, a.x - b.x) * 180 / Math.PI);
			return angle < 0 ? angle + 360 : angle;
		}

		/// <summary>
		/// 夹角: angle at center between the lines to p1 and to p2, 0..180; NaN when a line has no length.
		/// </summary>
		public float Angle(Vector2 center, Vector2 p1, Vector2 p2)
		{
			Vector2 a = p1 - center, b = p2 - center;
			double cos = Vector2.Dot(a, b) / ((double)a.magnitude * b.magnitude);
			return (float)(Math.Acos(Math.Max(-1, Math.Min(1, cos))) * 180 / Math.PI);
		}

		public float GetThreePointAngel(Vector2 center, Vector2 p1, Vector2 p2)
		{
			return Angle(center, p1, p2);
		}

		/// <summary>
		/// True when the new line cur-end makes an angle under twolineAngle with the wall cur-other.
		/// </summary>
		public bool CheckTwolineAngle(Vector2 other, Vector2 cur, Vector2 end)
		{
			return Angle(cur, other, end) < twolineAngle;
		}

		/// <summary>
		/// 垂足: foot of the perpendicular from point onto the line a-b; isInSegment tells whether it
		/// lies on the segment itself.
		/// </summary>
		public Vector2 GetVerticalIntersectionPoint(Vector2 a, Vector2 b, Vector2 point, out bool isInSegment)
		{
			return BrareNia.Vector3Extensions.GetVerticalIntersectionPointExtensionCord(a, b, point, out isInSegment);
		}

		public Vector2 GetVerticalIntersectionPointExtensionCord(Vector2 a, Vector2 b, Vector2 point, out bool isInSegment)
		{
			return GetVerticalIntersectionPoint(a, b, point, out isInSegment);
		}

		public Vector2 GetVerticalIntersectionPoints(Vector2 point, Vector2 a, Vector2 b)
		{
			bool isInSegment;
			return GetVerticalIntersectionPoint(a, b, point, out isInSegment);
		}

		/// <summary>点到线段的最短距离.</summary>
		public float GetMinDistance(Vector2 a, Vector2 b, Vector2 point)
		{
			Vector2 dir = b - a;
			float len2 = dir.sqrMagnitude;
			float t = len2 == 0 ? 0 : Mathf.Clamp01(Vector2.Dot(point - a, dir) / len2);
			return Vector2.Distance(point, a + dir * t);
		}

		/// <summary>点是否在线段上 (ends included).</summary>
		public bool CheckPointInSegment(Vector2 a, Vector2 b, Vector2 point)
		{
			return GetMinDistance(a, b, point) < onLineDis;
		}

		/// <summary>点是否在线段或它的延长线上.</summary>
		public bool isPointOnSegmentOrLine(Vector2 a, Vector2 b, Vector2 point)
		{
			bool isInSegment;
			return Vector2.Distance(GetVerticalIntersectionPoint(a, b, point, out isInSegment), point) < onLineDis;
		}

		/// <summary>三点共线: the vertex across the longest side lies on it.</summary>
		public bool ThreePointInLine(Vector2 a, Vector2 b, Vector2 c)
		{
			float longest = Math.Max(Vector2.Distance(a, b), Math.Max(Vector2.Distance(b, c), Vector2.Distance(a, c)));
			if (longest == 0)
			{
				return true;
			}
			return Math.Abs(Cross(b - a, c - a)) / longest < onLineDis;
		}

		/// <summary>
		/// 吸附线段: when point is closer than distance to the segment a-b and its foot lies on it,
		/// isAdsorbs is true and foot is where it snaps.
		/// </summary>
		public void GetPointIsAdsorbsSegment(Vector2 a, Vector2 b, Vector2 point, float distance, out Vector2 foot, out bool isAdsorbs)
		{
			bool isInSegment;
			foot = GetVerticalIntersectionPoint(a, b, point, out isInSegment);
			isAdsorbs = isInSegment && Vector2.Distance(foot, point) < distance;
		}

		/// <summary>cur lies on the same row (horizontal) or column (vertical) as point.</summary>
		public void CheckPointHorizontalAndVertical(Vector2 point, Vector2 cur, out bool isSameHorizontalLine, out bool isSameVerticalLine)
		{
			isSameHorizontalLine = Math.Abs(point.y - cur.y) < alignDis;
			isSameVerticalLine = Math.Abs(point.x - cur.x) < alignDis;
		}

		/// <summary>
		/// 两线段是否相交: true only when a-b and c-d cross; segments that touch at an end or lie on
		/// one line do not.
		/// </summary>
		public bool CheckLineIntersection(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
		{
			float d1 = Side(c, d, a), d2 = Side(c, d, b), d3 = Side(a, b, c), d4 = Side(a, b, d);
			return d1 * d2 < 0 && d3 * d4 < 0;
		}

		/// <summary>
		/// 线段交点个数: 1 with the point when a-b and c-d meet (ends included), else 0.
		/// </summary>
		public int GetIntersections(Vector2 a, Vector2 b, Vector2 c, Vector2 d, out Vector2 point)
		{
			point = Vector2.zero;
			Vector2 r = b - a, s = d - c;
			double denominator = Cross(r, s);
			if (Math.Abs(denominator) < 1e-9)
			{
				return 0;
			}
			double t = Cross(c - a, s) / denominator, u = Cross(c - a, r) / denominator;
			const double e = 1e-6;
			if (t < -e || t > 1 + e || u < -e || u > 1 + e)
			{
				return 0;
			}
			point = new Vector2((float)(a.x + t * r.x), (float)(a.y + t * r.y));
			return 1;
		}

		/// <summary>
		/// Where the lines through a-b and c-d meet; b when they are parallel (a straight run).
		/// </summary>
		public Vector2 GetSegmentIntersection(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
		{
			Vector2 r = b - a, s = d - c;
			double denominator = Cross(r, s);
			if (Math.Abs(denominator) < 1e-9)
			{
				return b;
			}
			double t = Cross(c - a, s) / denominator;
			return new Vector2((float)(a.x + t * r.x), (float)(a.y + t * r.y));
		}

		/// <summary>
		/// 平行线: the two lines parallel to a-b at distance, [0] a and [1] b moved to the left, then
		/// [2] b and [3] a moved to the right.
		/// </summary>
		public Vector2[] getp(Vector2 a, Vector2 b, float distance)
		{
			Vector2 n = LeftNormal(a, b) * distance;
			return new Vector2[] { a + n, b + n, b - n, a - n };
		}

		/// <summary>
		/// The points at distance from a and from b at right angles to a-b: [0] and [1] beside a, to the
		/// left and to the right, then [2] and [3] beside b in the same order.
		/// </summary>
		public Vector2[] GetLineExtendPoint(Vector2 a, Vector2 b, float distance)
		{
			Vector2 n = LeftNormal(a, b) * distance;
			return new Vector2[] { a + n, a - n, b + n, b - n };
		}

		/// <summary>线段上距起点margin的点 (towards end; beyond it when margin is longer).</summary>
		public Vector3 GetPointByMarginSegmentBeginPoint(Vector3 begin, Vector3 end, float margin)
		{
			return begin + (end - begin).normalized * margin;
		}

		public Vector2 GetPointByMarginSegmentBeginPointTo2D(Vector2 begin, Vector2 end, float margin)
		{
			return begin + (end - begin).normalized * margin;
		}

		/// <summary>
		/// 旋转求四个顶点: the corners of a length (along x) by width (along y) rectangle around center,
		/// turned clockwise by rad: [0] top left, [1] top right, [2] bottom right, [3] bottom left.
		/// </summary>
		public List<Vector2> RotateAngleSolveFourVertex(float length, float width, Vector2 center, float rad)
		{
			float cos = (float)Math.Cos(rad), sin = (float)Math.Sin(rad);
			float x = length / 2f, y = width / 2f;
			List<Vector2> result = new List<Vector2>();
			foreach (Vector2 p in new Vector2[] { new Vector2(-x, y), new Vector2(x, y), new Vector2(x, -y), new Vector2(-x, -y) })
			{
				result.Add(new Vector2(center.x + p.x * cos + p.y * sin, center.y - p.x * sin + p.y * cos));
			}
			return result;
		}

		/// <summary>判断顺时针: true when the polygon runs clockwise.</summary>
		public bool JudgeClockwise(Vector2[] points)
		{
			return SignedArea(points) < 0;
		}

		/// <summary>
		/// 多边形三角化 (ear clipping): vertex indices, three per triangle, each triangle clockwise
		/// (facing a camera that looks along +z), whichever way the polygon runs.
		/// </summary>
		public int[] TriangulatePolygon(Vector2[] points)
		{
			List<int> indices = new List<int>();
			int n = points.Length;
			if (n < 3)
			{
				return indices.ToArray();
			}
			bool ccw = SignedArea(points) > 0;
			List<int> ring = new List<int>();
			for (int i = 0; i < n; i++)
			{
				ring.Add(ccw ? i : n - 1 - i);
			}
			int cur = 0, misses = 0;
			while (ring.Count > 3 && misses < ring.Count)
			{
				int m = ring.Count;
				int a = ring[(cur + m - 1) % m], b = ring[cur % m], c = ring[(cur + 1) % m];
				if (IsEar(points, ring, a, b, c))
				{
					indices.Add(c);
					indices.Add(b);
					indices.Add(a);
					ring.RemoveAt(cur % m);
					misses = 0;
				}
				else
				{
					cur++;
					misses++;
				}
				cur %= ring.Count;
			}
			if (ring.Count == 3)
			{
				indices.Add(ring[2]);
				indices.Add(ring[1]);
				indices.Add(ring[0]);
			}
			return indices.ToArray();
		}

		static bool IsEar(Vector2[] points, List<int> ring, int a, int b, int c)
		{
			Vector2 pa = points[a], pb = points[b], pc = points[c];
			if (Cross(pb - pa, pc - pb) <= 0)
			{
				return false;
			}
			foreach (int i in ring)
			{
				if (i == a || i == b || i == c)
				{
					continue;
				}
				Vector2 p = points[i];
				if (Cross(pb - pa, p - pa) >= 0 && Cross(pc - pb, p - pb) >= 0 && Cross(pa - pc, p - pc) >= 0)
				{
					return false;
				}
			}
			return true;
		}

		static float SignedArea(Vector2[] points)
		{
			float area = 0;
			for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
			{
				area += points[j].x * points[i].y - points[i].x * points[j].y;
			}
			return area / 2f;
		}

		static double Cross(Vector2 a, Vector2 b)
		{
			return (double)a.x * b.y - (double)a.y * b.x;
		}

		/// <summary>Signed distance of p from the line a-b (left positive); 0 within onLineDis.</summary>
		static float Side(Vector2 a, Vector2 b, Vector2 p)
		{
			float length = Vector2.Distance(a, b);
			if (length == 0)
			{
				return 0;
			}
			float value = (float)(Cross(b - a, p - a) / length);
			return Math.Abs(value) < onLineDis ? 0 : value;
		}

		static Vector2 LeftNormal(Vector2 a, Vector2 b)
		{
			Vector2 dir = (b - a).normalized;
			return new Vector2(-dir.y, dir.x);
		}
	}
}

// Dest.Math stand-in: 2D and 3D segments, segment-segment distance and intersection (the members
// the drawing engine calls).
using System;
using UnityEngine;

namespace Dest.Math
{
    public struct Segment2
    {
        public Vector2 P0;
        public Vector2 P1;

        public Segment2(Vector2 p0, Vector2 p1) { P0 = p0; P1 = p1; }
    }

    public struct Segment3
    {
        public Vector3 P0;
        public Vector3 P1;

        public Segment3(Vector3 p0, Vector3 p1) { P0 = p0; P1 = p1; }
    }

    public enum IntersectionTypes
    {
        Empty,
        Point,
        Segment
    }

    public struct Segment2Segment2Intr
    {
        public IntersectionTypes IntersectionType;
        public Vector2 Point0;
        public Vector2 Point1;
    }

    public static class Distance
    {
        /// <summary>Shortest distance between two segments, with the closest point on each.</summary>
        public static float Segment3Segment3(ref Segment3 segment0, ref Segment3 segment1, out Vector3 closestPoint0, out Vector3 closestPoint1)
        {
            Vector3 d0 = segment0.P1 - segment0.P0;
            Vector3 d1 = segment1.P1 - segment1.P0;
            Vector3 r = segment0.P0 - segment1.P0;
            double a = Vector3.Dot(d0, d0), e = Vector3.Dot(d1, d1), f = Vector3.Dot(d1, r);
            double s, t;
            if (a < 1e-12 && e < 1e-12) { s = t = 0; }
            else if (a < 1e-12) { s = 0; t = Clamp01(f / e); }
            else
            {
                double c = Vector3.Dot(d0, r);
                if (e < 1e-12) { t = 0; s = Clamp01(-c / a); }
                else
                {
                    double b = Vector3.Dot(d0, d1);
                    double denom = a * e - b * b;
                    s = denom > 1e-12 ? Clamp01((b * f - c * e) / denom) : 0;
                    t = (b * s + f) / e;
                    if (t < 0) { t = 0; s = Clamp01(-c / a); }
                    else if (t > 1) { t = 1; s = Clamp01((b - c) / a); }
                }
            }
            closestPoint0 = segment0.P0 + d0 * (float)s;
            closestPoint1 = segment1.P0 + d1 * (float)t;
            return Vector3.Distance(closestPoint0, closestPoint1);
        }

        private static double Clamp01(double v) { return v < 0 ? 0 : v > 1 ? 1 : v; }
    }

    public static class Intersection
    {
        /// <summary>Finds where two segments meet: one point, or the overlapping piece of two
        /// collinear segments. Returns false when they do not meet.</summary>
        public static bool FindSegment2Segment2(ref Segment2 segment0, ref Segment2 segment1, out Segment2Segment2Intr info)
        {
            info = new Segment2Segment2Intr();
            Vector2 d0 = segment0.P1 - segment0.P0;
            Vector2 d1 = segment1.P1 - segment1.P0;
            Vector2 w = segment1.P0 - segment0.P0;
            double cross = (double)d0.x * d1.y - (double)d0.y * d1.x;
            double len0 = d0.magnitude, len1 = d1.magnitude;
            const double eps = 1e-5;
            if (System.Math.Abs(cross) > eps * len0 * len1)
            {
                double s = (w.x * (double)d1.y - w.y * (double)d1.x) / cross;
                double t = (w.x * (double)d0.y - w.y * (double)d0.x) / cross;
                if (s < -eps || s > 1 + eps || t < -eps || t > 1 + eps) return false;
                info.IntersectionType = IntersectionTypes.Point;
                info.Point0 = segment0.P0 + d0 * (float)s;
                return true;
            }
            // Parallel: they meet only when collinear and their projections overlap.
            double offLine = w.x * (double)d0.y - w.y * (double)d0.x;
            if (len0 < eps) return false;
            if (System.Math.Abs(offLine) > eps * len0 * System.Math.Max(1.0, w.magnitude)) return false;
            double t0 = Vector2.Dot(segment1.P0 - segment0.P0, d0) / (len0 * len0);
            double t1 = Vector2.Dot(segment1.P1 - segment0.P0, d0) / (len0 * len0);
            double lo = System.Math.Max(0, System.Math.Min(t0, t1)), hi = System.Math.Min(1, System.Math.Max(t0, t1));
            if (lo > hi + eps) return false;
            info.Point0 = segment0.P0 + d0 * (float)lo;
            info.Point1 = segment0.P0 + d0 * (float)hi;
            info.IntersectionType = hi - lo <= eps ? IntersectionTypes.Point : IntersectionTypes.Segment;
            return true;
        }
    }
}

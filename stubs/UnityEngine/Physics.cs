// Part of the Unity engine stand-in: Ray, Plane, colliders and Physics raycasts, computed for real against Box and Mesh colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_Origin, m_Direction;

        public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }

        public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
        public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }

        public Vector3 GetPoint(float distance) { return m_Origin + m_Direction * distance; }

        public override string ToString() { return "Origin: " + m_Origin + ", Dir: " + m_Direction; }
    }

    public struct RaycastHit
    {
        internal Vector3 m_Point, m_Normal;
        internal float m_Distance;
        internal Collider m_Collider;

        public Vector3 point { get { return m_Point; } set { m_Point = value; } }
        public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }
        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return m_Collider == null ? null : m_Collider.transform; } }
    }

    public struct Plane
    {
        Vector3 m_Normal;
        float m_Distance;

        public Plane(Vector3 inNormal, Vector3 inPoint) { m_Normal = inNormal.normalized; m_Distance = -Vector3.Dot(m_Normal, inPoint); }

        public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }

        /// <summary>Distance along the ray to the plane; false when parallel or behind (enter then negative or 0).</summary>
        public bool Raycast(Ray ray, out float enter)
        {
            float vdot = Vector3.Dot(ray.direction, m_Normal);
            float ndot = -Vector3.Dot(ray.origin, m_Normal) - m_Distance;
            if (Mathf.Abs(vdot) < 1E-06f) { enter = 0f; return false; }
            enter = ndot / vdot;
            return enter > 0f;
        }
    }

    public abstract class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        /// <summary>World box around the collider.</summary>
        public abstract Bounds bounds { get; }

        /// <summary>The nearest hit on this collider alone within maxDistance (its enabled state and layer aside).</summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 point, normal;
            if (!Hit(ray, out point, out normal)) return false;
            float d = Vector3.Distance(ray.origin, point);
            if (d > maxDistance) return false;
            hitInfo = new RaycastHit { m_Point = point, m_Normal = normal, m_Distance = d, m_Collider = this };
            return true;
        }

        internal abstract bool Hit(Ray ray, out Vector3 point, out Vector3 normal);

        /// <summary>The ray in the transform's local space (direction not normalized, so a local t is a world t).</summary>
        internal void ToLocal(Ray ray, out Vector3 o, out Vector3 d)
        {
            Transform t = transform;
            o = t.InverseTransformPoint(ray.origin);
            d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
        }
    }

    /// <summary>A box of size around center in local space; added beside a MeshFilter it fits the mesh.</summary>
    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        internal override void Added()
        {
            MeshFilter[] f = gameObject.GetComponents<MeshFilter>();
            if (f.Length == 0 || IsNull(f[0].sharedMesh)) return;
            m_Center = f[0].sharedMesh.bounds.center;
            m_Size = f[0].sharedMesh.bounds.size;
        }

        public override Bounds bounds { get { return Mesh.WorldBounds(new Bounds(m_Center, m_Size), transform); } }

        /// <summary>Slab test in local space; a ray starting inside the box hits nothing, as in Unity.</summary>
        internal override bool Hit(Ray ray, out Vector3 point, out Vector3 normal)
        {
            point = normal = Vector3.zero;
            Vector3 o, d;
            ToLocal(ray, out o, out d);
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float ci = i == 0 ? m_Center.x : i == 1 ? m_Center.y : m_Center.z, hi = Math.Abs(i == 0 ? m_Size.x : i == 1 ? m_Size.y : m_Size.z) / 2f;
                if (di == 0f)
                {
                    if (oi < ci - hi || oi > ci + hi) return false;
                    continue;
                }
                float t1 = (ci - hi - oi) / di, t2 = (ci + hi - oi) / di;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > tMin) { tMin = t1; axis = i; }
                if (t2 < tMax) tMax = t2;
                if (tMin > tMax) return false;
            }
            if (axis < 0 || tMin < 0f) return false;
            float sign = (axis == 0 ? d.x : axis == 1 ? d.y : d.z) > 0f ? -1f : 1f;
            point = transform.TransformPoint(o + d * tMin);
            normal = transform.rotation * new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f);
            return true;
        }
    }

    /// <summary>The triangles of sharedMesh (the MeshFilter's mesh when added); only front faces are hit, as in Unity.</summary>
    public class MeshCollider : Collider
    {
        [SerializeField] Mesh m_Mesh;

        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }

        internal override void Added()
        {
            MeshFilter[] f = gameObject.GetComponents<MeshFilter>();
            if (f.Length > 0) m_Mesh = f[0].sharedMesh;
        }

        public override Bounds bounds
        {
            get { return IsNull(m_Mesh) ? new Bounds(transform.position, Vector3.zero) : Mesh.WorldBounds(m_Mesh.bounds, transform); }
        }

        internal override bool Hit(Ray ray, out Vector3 point, out Vector3 normal)
        {
            point = normal = Vector3.zero;
            if (IsNull(m_Mesh)) return false;
            Vector3 o, d;
            ToLocal(ray, out o, out d);
            Vector3 s = transform.lossyScale;
            bool flip = s.x * s.y * s.z < 0f;
            Vector3[] v = m_Mesh.Vertices;
            int[] tri = m_Mesh.Triangles;
            float best = float.PositiveInfinity;
            for (int i = 0; i + 2 < tri.Length; i += 3)
            {
                if (tri[i] >= v.Length || tri[i + 1] >= v.Length || tri[i + 2] >= v.Length) continue;
                Vector3 v0 = v[tri[i]], e1 = v[tri[i + 1]] - v0, e2 = v[tri[i + 2]] - v0;
                Vector3 p = Vector3.Cross(d, e2);
                float det = Vector3.Dot(e1, p);
                if (flip ? det >= 0f : det <= 0f) continue;
                Vector3 q = o - v0;
                float u = Vector3.Dot(q, p) / det;
                if (u < 0f || u > 1f) continue;
                Vector3 r = Vector3.Cross(q, e1);
                float w = Vector3.Dot(d, r) / det;
                if (w < 0f || u + w > 1f) continue;
                float t = Vector3.Dot(e2, r) / det;
                if (t < 0f || t >= best) continue;
                best = t;
                normal = Vector3.Cross(e1, e2);
            }
            if (float.IsPositiveInfinity(best)) return false;
            point = transform.TransformPoint(o + d * best);
            normal = transform.TransformPoint(normal) - transform.TransformPoint(Vector3.zero);
            normal = (flip ? -normal : normal).normalized;
            return true;
        }
    }

    /// <summary>Raycasts against every enabled collider of an active object, except on layer 2 (Ignore Raycast).</summary>
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity); }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }

        /// <summary>Every hit within maxDistance, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (GameObject root in StandIn.s_Roots.ToArray())
                foreach (GameObject go in StandIn.Subtree(root, false))
                {
                    if (go.layer == 2) continue;
                    foreach (Component c in go.m_Components)
                    {
                        Collider col = c as Collider;
                        RaycastHit hit;
                        if (col != null && col.enabled && col.Raycast(ray, out hit, maxDistance)) hits.Add(hit);
                    }
                }
            // The hits are sorted nearest first here, while Unity's RaycastAll returns them in no
            // guaranteed order.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
    }
}

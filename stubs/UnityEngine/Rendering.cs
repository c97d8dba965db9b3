// Part of the Unity engine stand-in: Shader, Material, Mesh, MeshFilter, Renderer, RenderTexture. They hold state and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        Shader() { }

        /// <summary>The same shader object for the same name.</summary>
        public static Shader Find(string name)
        {
            Shader s;
            // An unknown name gives a new shader in this stub, unlike Unity, where Shader.Find
            // returns null for a shader it cannot find.
            if (!s_Shaders.TryGetValue(name, out s) || IsNull(s)) s_Shaders[name] = s = new Shader { m_Name = name };
            return s;
        }
    }

    /// <summary>A shader with named colours, textures and texture scales; "_MainTex" and "_Color" are the properties
    /// every material here has.</summary>
    public class Material : Object
    {
        Shader m_Shader;
        Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();
        Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();

        public Material(Shader shader) { m_Shader = shader; m_Colors["_Color"] = Color.white; }

        public Material(Material source)
        {
            m_Name = source.m_Name;
            m_Shader = source.m_Shader;
            CopyState(source);
        }

        void CopyState(Material source)
        {
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
            m_Scales = new Dictionary<string, Vector2>(source.m_Scales);
            m_Offsets = new Dictionary<string, Vector2>(source.m_Offsets);
        }

        internal override Object CloneAsset()
        {
            Material copy = (Material)base.CloneAsset();
            copy.CopyState(this);
            return copy;
        }

        public Shader shader { get { return m_Shader; } set { m_Shader = value; } }

        public Color color { get { return GetColor("_Color"); } set { m_Colors["_Color"] = value; } }

        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { m_Textures["_MainTex"] = value; } }

        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        public Color GetColor(string name) { Color c; return m_Colors.TryGetValue(name, out c) ? c : new Color(0f, 0f, 0f, 0f); }

        public Texture GetTexture(string name) { Texture t; return m_Textures.TryGetValue(name, out t) ? t : null; }

        public Vector2 GetTextureScale(string name) { Vector2 s; return m_Scales.TryGetValue(name, out s) ? s : Vector2.one; }

        public void SetTextureScale(string name, Vector2 value) { m_Scales[name] = value; }

        public Vector2 GetTextureOffset(string name) { Vector2 o; return m_Offsets.TryGetValue(name, out o) ? o : Vector2.zero; }

        public void SetTextureOffset(string name, Vector2 value) { m_Offsets[name] = value; }

        public bool HasProperty(string name)
        {
            // "_MainTex" and "_Color" count as present whatever the shader, and a name set only
            // through SetTextureOffset does not count, unlike Unity, where HasProperty answers
            // from the shader's own properties.
            return name == "_MainTex" || name == "_Color" || m_Colors.ContainsKey(name) || m_Textures.ContainsKey(name) || m_Scales.ContainsKey(name);
        }
    }

    /// <summary>Vertices, triangles, uv and normals; the arrays are copied in and out as in Unity. Setting triangles
    /// recalculates the bounds (setting vertices does not).</summary>
    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        Vector3[] m_Normals = new Vector3[0];
        Vector2[] m_Uv = new Vector2[0];
        int[] m_Triangles = new int[0];

        public Mesh() { }

        public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = (Vector3[])value.Clone(); } }
        public Vector3[] normals { get { return (Vector3[])m_Normals.Clone(); } set { m_Normals = (Vector3[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])m_Uv.Clone(); } set { m_Uv = (Vector2[])value.Clone(); } }
        public int vertexCount { get { return m_Vertices.Length; } }

        public int[] triangles
        {
            get { return (int[])m_Triangles.Clone(); }
            set { m_Triangles = (int[])value.Clone(); RecalculateBounds(); }
        }

        /// <summary>The arrays themselves (never changed in place), for the raycasts.</summary>
        internal Vector3[] Vertices { get { return m_Vertices; } }
        internal int[] Triangles { get { return m_Triangles; } }

        public Bounds bounds { get; set; }

        public void Clear()
        {
            m_Vertices = new Vector3[0];
            m_Normals = new Vector3[0];
            m_Uv = new Vector2[0];
            m_Triangles = new int[0];
            bounds = new Bounds();
        }

        /// <summary>The box around the vertices that the triangles use.</summary>
        public void RecalculateBounds()
        {
            bool any = false;
            Vector3 lo = Vector3.zero, hi = Vector3.zero;
            foreach (int i in m_Triangles)
            {
                if (i < 0 || i >= m_Vertices.Length) continue;
                Vector3 v = m_Vertices[i];
                if (!any) { lo = hi = v; any = true; continue; }
                lo = new Vector3(Math.Min(lo.x, v.x), Math.Min(lo.y, v.y), Math.Min(lo.z, v.z));
                hi = new Vector3(Math.Max(hi.x, v.x), Math.Max(hi.y, v.y), Math.Max(hi.z, v.z));
            }
            bounds = new Bounds((lo + hi) * 0.5f, hi - lo);
        }

        /// <summary>Per vertex, the normalized sum of the normals of the triangles that use it.</summary>
        public void RecalculateNormals()
        {
            Vector3[] n = new Vector3[m_Vertices.Length];
            for (int t = 0; t + 2 < m_Triangles.Length; t += 3)
            {
                int a = m_Triangles[t], b = m_Triangles[t + 1], c = m_Triangles[t + 2];
                Vector3 f = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]).normalized;
                n[a] += f; n[b] += f; n[c] += f;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            m_Normals = n;
        }

        /// <summary>The 8 corners of a local box moved into the world, boxed again.</summary>
        internal static Bounds WorldBounds(Bounds local, Transform t)
        {
            Vector3 c = local.center, e = local.extents, lo = Vector3.zero, hi = Vector3.zero;
            for (int i = 0; i < 8; i++)
            {
                Vector3 p = t.TransformPoint(new Vector3(c.x + ((i & 1) == 0 ? -e.x : e.x), c.y + ((i & 2) == 0 ? -e.y : e.y), c.z + ((i & 4) == 0 ? -e.z : e.z)));
                if (i == 0) { lo = hi = p; continue; }
                lo = new Vector3(Math.Min(lo.x, p.x), Math.Min(lo.y, p.y), Math.Min(lo.z, p.z));
                hi = new Vector3(Math.Max(hi.x, p.x), Math.Max(hi.y, p.y), Math.Max(hi.z, p.z));
            }
            return new Bounds((lo + hi) * 0.5f, hi - lo);
        }
    }

    public sealed class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;
        bool m_Owned;

        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; m_Owned = false; } }

        /// <summary>This filter's own mesh: a shared one is copied on first access, none gives a new empty mesh.</summary>
        public Mesh mesh
        {
            get
            {
                if (IsNull(m_Mesh)) { m_Mesh = new Mesh(); m_Owned = true; }
                else if (!m_Owned) { Mesh copy = Instantiate(m_Mesh); copy.m_Name = m_Mesh.m_Name + " Instance"; m_Mesh = copy; m_Owned = true; }
                return m_Mesh;
            }
            set { m_Mesh = value; m_Owned = true; }
        }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material[] m_Materials = new Material[0];
        bool m_Owned;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; m_Owned = false; }
        }

        /// <summary>This renderer's own material: the shared one is copied on first access (" (Instance)" added to its
        /// name); with none, a default one is made (what the scene's object would have had).</summary>
        public Material material
        {
            get
            {
                Material m = sharedMaterial;
                if (IsNull(m)) m = sharedMaterial = new Material(Shader.Find("Standard")) { m_Name = "Default-Material" };
                if (!m_Owned)
                {
                    Material copy = new Material(m) { m_Name = m.m_Name + " (Instance)" };
                    m_Materials[0] = copy;
                    m_Owned = true;
                    return copy;
                }
                return m;
            }
            set { sharedMaterial = value; m_Owned = true; }
        }

        /// <summary>World box around the mesh of the MeshFilter beside it (a point at the position without one).</summary>
        public Bounds bounds
        {
            get
            {
                MeshFilter[] f = gameObject.GetComponents<MeshFilter>();
                if (f.Length == 0 || IsNull(f[0].sharedMesh)) return new Bounds(transform.position, Vector3.zero);
                return Mesh.WorldBounds(f[0].sharedMesh.bounds, transform);
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class RenderTexture : Texture
    {
        readonly int m_Width, m_Height;

        /// <summary>
        /// The depth argument is ignored in this stub, unlike Unity, where it sets the bits of the
        /// depth buffer.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; }

        public override int width { get { return m_Width; } }
        public override int height { get { return m_Height; } }
    }
}

// Dest.Math stand-in: a 2D polygon (vertices, edges, point containment) as the app calls it.
using UnityEngine;

namespace Dest.Math
{
    public class Polygon2
    {
        Vector2[] _vertices;
        Segment2[] _edges;

        public Polygon2(Vector2[] vertices)
        {
            _vertices = (Vector2[])vertices.Clone();
            UpdateEdges();
        }

        public Vector2 this[int vertexIndex]
        {
            get { return _vertices[vertexIndex]; }
            set { _vertices[vertexIndex] = value; }
        }

        /// <summary>Rebuilds the edges from the vertices (edge i runs from vertex i to vertex i+1, the last closes the polygon).</summary>
        public void UpdateEdges()
        {
            int n = _vertices.Length;
            _edges = new Segment2[n];
            for (int i = 0; i < n; i++) _edges[i] = new Segment2(_vertices[i], _vertices[(i + 1) % n]);
        }

        /// <summary>Whether the point lies inside the polygon (crossing test over the edges; any orientation).</summary>
        public bool ContainsSimple(Vector2 point)
        {
            bool inside = false;
            foreach (Segment2 e in _edges)
            {
                Vector2 a = e.P0, b = e.P1;
                if ((a.y > point.y) != (b.y > point.y) && point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x)
                    inside = !inside;
            }
            return inside;
        }
    }
}

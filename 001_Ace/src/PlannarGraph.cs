/*
 * Finds the rooms of a floor plan as the faces of a planar graph. Callers add every vertex with
 * addVertex, then add walls as vertex-index pairs with addEdge, then call embedding and read
 * subGraphSet. xs, ys and adj are parallel lists indexed by insertion order, and edgeOrder
 * remembers the order in which walls arrived so that each face can end on its newest wall.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 平面图：点和墙组成的无向图（DrawHouseImage.CycleAllLine 用它找房间）。
/// embedding() 把每个点的边按角度排好，剪掉不成环的墙，把图分成连通块（subGraphSet），
/// 在每块里沿边走出所有的面，去掉外面（有向面积最小、为负的那个），剩下的每个面就是一个房间。
/// </summary>
public class PlannarGraph
{
    public List<SubPlannarGraph> subGraphSet = new List<SubPlannarGraph>();

    List<float> xs = new List<float>();
    List<float> ys = new List<float>();
    List<List<int>> adj = new List<List<int>>();
    /// <summary>
    /// Values are insertion ranks 0, 1, 2 and so on. Keys are built with adj.Count, so all vertices
    /// must be added before the first edge, or embedding's lookups miss.
    /// </summary>
    Dictionary<long, int> edgeOrder = new Dictionary<long, int>();

    public void addVertex(float x, float y)
    {
        xs.Add(x);
        ys.Add(y);
        adj.Add(new List<int>());
    }

    public void addEdge(int start, int end)
    {
        // 自环和重复的墙不成边
        if (start == end || adj[start].Contains(end))
            return;
        adj[start].Add(end);
        adj[end].Add(start);
        edgeOrder[EdgeKey(start, end)] = edgeOrder.Count;
    }

    public void embedding()
    {
        subGraphSet.Clear();
        int n = adj.Count;

        // 剪掉悬挂的墙：反复去掉只连着一条边的点
        int[] deg = new int[n];
        bool[] cut = new bool[n];
        Queue<int> queue = new Queue<int>();
        for (int i = 0; i < n; i++)
        {
            deg[i] = adj[i].Count;
            if (deg[i] <= 1)
                queue.Enqueue(i);
        }
        // A vertex may be queued twice, hence the cut check. For a spur wall off a square's
        // corner, the free end is cut, and the corner drops from three neighbours to two and
        // stays.
        while (queue.Count > 0)
        {
            int v = queue.Dequeue();
            if (cut[v])
                continue;
            cut[v] = true;
            foreach (int w in adj[v])
                if (!cut[w] && --deg[w] <= 1)
                    queue.Enqueue(w);
        }

        // 每个点的边按角度逆时针排序
        List<int>[] around = new List<int>[n];
        for (int v = 0; v < n; v++)
        {
            if (cut[v])
                continue;
            int c = v;
            around[v] = adj[v].FindAll(w => !cut[w]);
            around[v].Sort((a, b) => Math.Atan2(ys[a] - ys[c], xs[a] - xs[c]).CompareTo(Math.Atan2(ys[b] - ys[c], xs[b] - xs[c])));
        }

        HashSet<long> walked = new HashSet<long>();
        bool[] seen = new bool[n];
        for (int s = 0; s < n; s++)
        {
            if (cut[s] || seen[s])
                continue;
            // 连通块
            List<int> comp = new List<int>();
            seen[s] = true;
            comp.Add(s);
            for (int k = 0; k < comp.Count; k++)
                foreach (int w in around[comp[k]])
                    if (!seen[w])
                    {
                        seen[w] = true;
                        comp.Add(w);
                    }

            // 走面：从边 u->v 到 v 后，取 v 处反向边 v->u 顺时针方向的下一条边（面在左手边，内面逆时针）
            List<List<int>> faces = new List<List<int>>();
            List<double> areas = new List<double>();
            foreach (int u0 in comp)
            {
                foreach (int v0 in around[u0])
                {
                    // Keys are directed (u*n+v) because each wall is walked once per direction,
                    // once for each face beside it.
                    if (walked.Contains((long)u0 * n + v0))
                        continue;
                    List<int> face = new List<int>();
                    double area = 0;
                    int u = u0, v = v0;
                    do
                    {
                        walked.Add((long)u * n + v);
                        face.Add(u);
                        // Shoelace term. The sum is twice the signed area, positive for a
                        // counterclockwise walk, and only comparisons use it.
                        area += (double)xs[u] * ys[v] - (double)xs[v] * ys[u];
                        List<int> ar = around[v];
                        // Takes the neighbour just before u in v's counterclockwise order. For a
                        // unit square 0(0,0),1(1,0),2(1,1),3(0,1), starting from 0->1, around[1]
                        // is [2,0], so next is 2. The walk 0,1,2,3 sums to 2, while 0->3 traces
                        // the outer face with -2.
                        int next = ar[(ar.IndexOf(u) + ar.Count - 1) % ar.Count];
                        u = v;
                        v = next;
                    } while (u != u0 || v != v0);
                    // 面以它最后加的墙结尾: 画墙闭合的房间, 最后一面墙就是刚画的墙(DrawHouseImage.CheckNewRoomIsInOtherRoom 删它)
                    int last = 0;
                    for (int i = 1; i < face.Count; i++)
                        if (edgeOrder[EdgeKey(face[i], face[(i + 1) % face.Count])] > edgeOrder[EdgeKey(face[last], face[(last + 1) % face.Count])])
                            last = i;
                    // Starting two past the newest edge leaves that edge as the list's final pair:
                    // with four vertices and last = 1, the face becomes f3,f0,f1,f2.
                    int first = (last + 2) % face.Count;
                    face = face.GetRange(first, face.Count - first).Concat(face.GetRange(0, first)).ToList();
                    faces.Add(face);
                    areas.Add(area);
                }
            }

            // 去掉外面
            int outer = 0;
            for (int f = 1; f < faces.Count; f++)
                if (areas[f] < areas[outer])
                    outer = f;
            faces.RemoveAt(outer);

            SubPlannarGraph sub = new SubPlannarGraph();
            sub.faces = faces;
            subGraphSet.Add(sub);
        }
    }

    long EdgeKey(int a, int b)
    {
        return (long)Math.Min(a, b) * adj.Count + Math.Max(a, b);
    }
}

/// <summary>
/// 平面图的一个连通块：faces 为它的内面（房间），每个面按顺序列出点序号，首尾相接成环
/// </summary>
public class SubPlannarGraph
{
    public List<List<int>> faces;
}

/// <summary>
/// 平面图的一条边：起点和终点在点表中的序号（DrawHouseImage 检测房间时用）
/// </summary>
public class Line
{
    public int startindex;
    public int endindex;
}

// NGUI stand-in: the helpers the app calls (adding a prefab's copy as a child, widget bounds).
using UnityEngine;

public static class NGUITools
{
    /// <summary>A copy of prefab under parent, at its local origin with no rotation and unit scale, on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.SetParent(parent.transform, false);
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }
}

public static class NGUIMath
{
    /// <summary>World bounds of the active widgets at and under trans (each a width x height rectangle centred on its
    /// transform); a zero-size box at trans when there is none.</summary>
    public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
    {
        bool any = false;
        Vector3 lo = trans.position, hi = trans.position;
        foreach (UIWidget w in trans.GetComponentsInChildren<UIWidget>())
        {
            if (!w.enabled) continue;
            for (int i = 0; i < 4; i++)
            {
                Vector3 c = w.transform.TransformPoint(new Vector3((i & 1) == 0 ? -w.width / 2f : w.width / 2f, (i & 2) == 0 ? -w.height / 2f : w.height / 2f, 0f));
                if (!any) { lo = hi = c; any = true; }
                lo = new Vector3(Mathf.Min(lo.x, c.x), Mathf.Min(lo.y, c.y), Mathf.Min(lo.z, c.z));
                hi = new Vector3(Mathf.Max(hi.x, c.x), Mathf.Max(hi.y, c.y), Mathf.Max(hi.z, c.z));
            }
        }
        return new Bounds((lo + hi) * 0.5f, hi - lo);
    }
}

/*
 * Switches the three 2D editing components on the house anchor on or off together; any of them not
 * attached is skipped, so both calls only touch components that exist.
 */
using UnityEngine;

/// <summary>
/// 2D户型脚本的开关: 进入3D时关掉户型锚点上的2D编辑脚本, 回到2D时打开.
/// </summary>
public class CHouse2D_API : MonoBehaviour
{
    static readonly System.Type[] scripts2D = { typeof(DragPoingOrWall), typeof(WallCenterLineDrawScript), typeof(DrawLineTo2D) };

    public static void close2DScript()
    {
        Enable2DScript(false);
    }

    public static void open2DScript()
    {
        Enable2DScript(true);
    }

    static void Enable2DScript(bool isEnabled)
    {
        foreach (System.Type type in scripts2D)
        {
            MonoBehaviour script = GlobalObject.houseAnchor.GetComponent(type) as MonoBehaviour;
            if (script != null)
            {
                script.enabled = isEnabled;
            }
        }
    }
}

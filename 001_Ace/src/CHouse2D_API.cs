using UnityEngine;

/// <summary>
/// 2D户型脚本的开关
/// </summary>
public class CHouse2D_API : MonoBehaviour
{
    // 12: 进入3D时关闭2D脚本
    public static void close2DScript()
    {
    }
}

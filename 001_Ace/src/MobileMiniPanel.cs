using UnityEngine;

/// <summary>
/// 手机端小模型材质面板: 3D视图点击别处时取消选中。
/// </summary>
public class MobileMiniPanel : MonoBehaviour
{
    public static MobileMiniPanel Instance;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 取消选中的材质
    /// </summary>
    public void unSelect()
    {
    }
}

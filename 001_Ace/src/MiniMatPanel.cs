using UnityEngine;

/// <summary>
/// PC端小模型材质面板(HouseUIManger.MiniMatPanel): 3D视图点击别处时取消选中, 材质修改完成时关闭。
/// </summary>
public class MiniMatPanel : MonoBehaviour
{
    /// <summary>
    /// 取消选中的材质
    /// </summary>
    public void unSelect()
    {
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}

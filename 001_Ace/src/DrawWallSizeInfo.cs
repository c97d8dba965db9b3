using UnityEngine;

/// <summary>
/// 3D视图中点选物体后显示的尺寸/面积信息; currentXNT为当前选中的物体.
/// </summary>
public class DrawWallSizeInfo : MonoBehaviour
{
    public static DrawWallSizeInfo current;

    [HideInInspector]
    public GameObject currentXNT;

    void Awake()
    {
        current = this;
    }

    public void setCurrentXNTNull()
    {
        currentXNT = null;
    }

    // 12: 3D点选物体/灯/吊顶分区/波打线
    public void onTapChooseBegin(int fingerIndex, Vector2 fingerPos, GameObject hitObject)
    {
    }

    public void OnTapChooseEnd()
    {
    }

    public void OnTapChooseLight()
    {
    }

    public void OnTapChooseCeilingPartition(int fingerIndex, GameObject hitObject, bool isChoose)
    {
    }

    public void OnTapChooseBoDaXian(int fingerIndex, GameObject hitObject)
    {
    }
}

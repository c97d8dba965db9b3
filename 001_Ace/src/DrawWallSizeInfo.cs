/*
 * Tracks what the user has picked in the 3D view through the static current instance set in Awake.
 * The pick can be an object such as furniture, an opening or a light, a ceiling partition, or a
 * wave-line object. Every pick except the light first calls OnTapChooseEnd. That call re-enables
 * the previous object's first child BoxCollider and clears all selection fields and CHouse3D's
 * currentChooseProduct, so only one kind of pick is held at a time.
 */
using UnityEngine;

/// <summary>
/// 3D视图中点选物体: currentXNT为当前选中的物体(家具、门窗洞、灯), 另有选中的吊顶分区与波打线; 选中家具时其尺寸记在 currentSize(毫米, 长_宽_高).
/// </summary>
public class DrawWallSizeInfo : MonoBehaviour
{
    public static DrawWallSizeInfo current;

    [HideInInspector]
    public GameObject currentXNT;
    [HideInInspector]
    public GameObject currentCeilingPartition;
    [HideInInspector]
    public GameObject currentBoDaXian;
    [HideInInspector]
    public string currentSize;

    void Awake()
    {
        current = this;
    }

    public void setCurrentXNTNull()
    {
        currentXNT = null;
    }

    /// <summary>
    /// 选中物体: fingerIndex 1 为点击(hitObject 为点中的物体), 2 为双击或长按(之后由双击的处理选中, 这里只结束上一个选中).
    /// 上一个选中家具为看到后面的物体而关掉的碰撞体重新打开.
    /// </summary>
    public void onTapChooseBegin(int fingerIndex, Vector2 fingerPos, GameObject hitObject)
    {
        if (fingerIndex != 1 || hitObject == null)
        {
            return;
        }
        OnTapChooseEnd();
        currentXNT = CHouse3D_Drag.getXNT(hitObject);
        CHouse3D.cHouse3D.currentChooseProduct = currentXNT;
        FurnitureInfo3D info = currentXNT.GetComponent<FurnitureInfo3D>();
        // An object with no FurnitureInfo3D, or with no matching product data, leaves currentSize
        // null.
        RoomProductDto pro = info == null ? null : info.GetMyProductDto();
        currentSize = pro == null ? null : pro.realSize;
    }

    /// <summary>
    /// 取消选中(点到空处或别的物体)
    /// </summary>
    public void OnTapChooseEnd()
    {
        // Only the first BoxCollider found in the object's hierarchy is re-enabled; other
        // colliders are left as they are.
        if (currentXNT != null && currentXNT.GetComponentInChildren<BoxCollider>() != null)
        {
            currentXNT.GetComponentInChildren<BoxCollider>().enabled = true;
        }
        currentXNT = null;
        currentSize = null;
        currentCeilingPartition = null;
        currentBoDaXian = null;
        // The null check lets this run while CHouse3D.cHouse3D is not set, whereas
        // onTapChooseBegin uses it directly.
        if (CHouse3D.cHouse3D != null)
        {
            CHouse3D.cHouse3D.currentChooseProduct = null;
        }
    }

    /// <summary>
    /// 云渲染设置灯光时点中的灯
    /// </summary>
    public void OnTapChooseLight()
    {
        // This does not call OnTapChooseEnd, so the earlier pick's collider, currentSize and the
        // partition and wave-line fields keep their values.
        currentXNT = CHouse3D.cHouse3D.curTapOneSelectLight;
    }

    public void OnTapChooseCeilingPartition(int fingerIndex, GameObject hitObject, bool isChoose)
    {
        OnTapChooseEnd();
        // fingerIndex is not used; with isChoose false this only clears every selection.
        currentCeilingPartition = isChoose ? hitObject : null;
    }

    public void OnTapChooseBoDaXian(int fingerIndex, GameObject hitObject)
    {
        OnTapChooseEnd();
        currentBoDaXian = hitObject;
    }
}

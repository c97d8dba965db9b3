/*
 * Keeps the 2D plan's scene-wide helpers: the singleton, product-to-room ownership, a rotation
 * undo step, and placing a row of chairs along one side of a table. BeginRotateProduct keeps a
 * clone of the product before the shell rotates it, and EndRotateProduct compares angles with that
 * clone to decide on the undo step, so the two must be called as a pair on the same product. The
 * chair layout writes both the product data and the matching 2D objects.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 2D户型组件(挂在HouseAnchor上): 2D加载框列表, 拖动换算比例, 产品归属房间; 产品的移动和旋转.
/// </summary>
public class CHouse2D : MonoBehaviour
{
    public static CHouse2D cHouse2D;

    /// <summary>
    /// 2D产品加载框
    /// </summary>
    [HideInInspector]
    public List<GameObject> gaLoadBox2DList = new List<GameObject>();

    /// <summary>
    /// 屏幕像素与2D户型单位的比例
    /// </summary>
    public float ScreenWidthScale
    {
        // Read on every access, so it follows the current screen width.
        get { return Screen.width / ShareMethods.iOSDefScreenWidth; }
    }

    void Awake()
    {
        cHouse2D = this;
    }

    /// <summary>
    /// 产品放入房间: 设置产品的房间, 从其它房间的产品列表移到这个房间
    /// </summary>
    public void SetProductInRoomByGUID(string productGUID, string roomGUID)
    {
        // An unknown product GUID changes nothing.
        RoomProductDto product = ShareMethods.GetProductDataByGUID(productGUID);
        if (product == null)
        {
            return;
        }
        // The product ends up listed only in the target room: added there once and removed from
        // every other room; with a room GUID that matches no room it is listed nowhere.
        product.RoomDtoGuid = roomGUID;
        foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
        {
            if (room.gUID == roomGUID)
            {
                if (!room.RoomProductDtoGUIDList.Contains(productGUID))
                {
                    room.RoomProductDtoGUIDList.Add(productGUID);
                }
            }
            else
            {
                room.RoomProductDtoGUIDList.Remove(productGUID);
            }
        }
    }

    // 11: 拖动产品结束
    public void MoveProductEnd(GameObject productObj, bool isInsertUndoAndRedo)
    {
    }

    /// <summary>
    /// 旋转开始时的产品(其角度)
    /// </summary>
    RoomProductDto rotateBeginDto;

    // 11: 旋转产品: the shell's rotation (rotation_2DProduct steps between the two) is one undo step
    public void BeginRotateProduct(GameObject productObj)
    {
        FurnitureInfo3D info = productObj == null ? null : productObj.GetComponent<FurnitureInfo3D>();
        RoomProductDto pro = info == null ? null : info.GetMyProductDto();
        // A clone is kept because the product's angle is changed in place while the shell rotates
        // it.
        rotateBeginDto = pro == null ? null : pro.Clone();
    }

    public void EndRotateProduct(GameObject productObj, bool isInsertUndoAndRedo)
    {
        FurnitureInfo3D info = productObj == null ? null : productObj.GetComponent<FurnitureInfo3D>();
        RoomProductDto pro = info == null ? null : info.GetMyProductDto();
        // The undo step, holding the angle before rotation, is stored only for the same product
        // and only when its angle changed.
        if (isInsertUndoAndRedo && pro != null && rotateBeginDto != null && rotateBeginDto.gUID == pro.gUID && rotateBeginDto.angle != pro.angle)
        {
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.RotationFurniture, null, null, null, rotateBeginDto, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
        }
        // Cleared either way, so an end call without a begin stores nothing.
        rotateBeginDto = null;
    }

    /// <summary>
    /// 桌子(中心 x, y 户型坐标; 长 length、宽 width 毫米)的一边(direction: turnArroundDir)排一排椅子: 椅子离桌边 deskChairSpacing、
    /// 相互间隔 productSpacing(毫米), 以桌子那边的中点为中心, 面向桌子; 椅子的坐标、角度与 2D 物体随之改.
    /// </summary>
    public void changeAroundyiziRotationwithnew(double x, double y, int length, int width, int numberType, RoomProductDto chair, int productSpacing, int deskChairSpacing, int direction, List<RoomProductDto> chairs)
    {
        string[] size = chair.realSize.Split('_');
        // Size fields 0 and 1 are the chair's length and depth in millimetres, divided by
        // furnitureScale into plan units.
        float chairLength = float.Parse(size[0]) / ShareMethods.furnitureScale;
        float chairWidth = float.Parse(size[1]) / ShareMethods.furnitureScale;
        float scale = ShareMethods.furnitureScale;
        bool row = direction == (int)turnArroundDir.UP || direction == (int)turnArroundDir.DOWN;
        //椅子排的中线离桌子中心的距离, 与排的方向
        float offset = (row ? width : length) / scale / 2f + deskChairSpacing / scale + chairWidth / 2f;
        Vector2 center = new Vector2((float)x, (float)y) + (direction == (int)turnArroundDir.UP ? new Vector2(0f, offset) : direction == (int)turnArroundDir.DOWN ? new Vector2(0f, -offset)
            : direction == (int)turnArroundDir.LEFT ? new Vector2(-offset, 0f) : new Vector2(offset, 0f));
        Vector2 along = row ? new Vector2(1f, 0f) : new Vector2(0f, 1f);
        // Chairs on the UP side get 0°, DOWN 180°, LEFT 90° and RIGHT 270°.
        float angle = direction == (int)turnArroundDir.DOWN ? 180f : direction == (int)turnArroundDir.LEFT ? 90f : direction == (int)turnArroundDir.RIGHT ? 270f : 0f;
        float step = chairLength + productSpacing / scale;
        for (int i = 0; i < chairs.Count; i++)
        {
            // Chairs are centred on the row: three sit at -step, 0 and +step, two at -step/2 and
            // +step/2.
            Vector2 pos = center + along * (step * (i - (chairs.Count - 1) / 2f));
            // The data stores "x_y"; the 2D object, when found, moves with it and keeps its z.
            chairs[i].coordinate = pos.x + "_" + pos.y;
            chairs[i].angle = angle;
            GameObject obj = ShareMethods.GetProductGObj(chairs[i].gUID);
            if (obj != null)
            {
                obj.transform.localPosition = new Vector3(pos.x, pos.y, obj.transform.localPosition.z);
                obj.transform.localEulerAngles = new Vector3(0f, 0f, angle);
            }
        }
    }
}

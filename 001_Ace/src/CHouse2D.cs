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
        RoomProductDto product = ShareMethods.GetProductDataByGUID(productGUID);
        if (product == null)
        {
            return;
        }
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

    // 11: 旋转产品
    public void BeginRotateProduct(GameObject productObj)
    {
    }

    public void EndRotateProduct(GameObject productObj, bool isInsertUndoAndRedo)
    {
    }

    // 12: 桌子周围一字排列的椅子
    public void changeAroundyiziRotationwithnew(double x, double y, int length, int width, int numberType, RoomProductDto chair, int productSpacing, int deskChairSpacing, int direction, List<RoomProductDto> chairs)
    {
    }
}

using UnityEngine;

/// <summary>
/// 墙中线画法(ProviderVersion 1, 户型数据直接画墙)的手势处理: 点击画点, 点选房间, 拖动(平移, 画矩形房间).
/// </summary>
public class WallCenterLineDrawScript : MonoBehaviour
{
    public static WallCenterLineDrawScript current;

    void Awake()
    {
        current = this;
    }

    /// <summary>
    /// 是否禁止手势
    /// </summary>
    public bool isProhibitGesture()
    {
        return false;
    }

    /// <summary>
    /// 画房间时点击: 在跟随鼠标的位置创建点
    /// </summary>
    public void OnTapDrawRoomPoint()
    {
        DrawHouseImage.current.ClickedCreatePoint();
    }

    /// <summary>
    /// 点击地面选中房间(地面物体名: 房间GUID_myFloor)
    /// </summary>
    public void OnTapRoomFloor(string floorName)
    {
        string roomGUID = floorName.Replace("_myFloor", string.Empty);
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(roomGUID);
        if (room == null || room.DeleteStatus == 1)
        {
            return;
        }
        DrawRoomScript.drawRoomScript.UnselectedRoom();
        GameObject floor = ShareMethods.GetFloorGObj(roomGUID);
        DrawRoomScript.drawRoomScript.currentChooseRoom = floor;
        DrawRoomScript.drawRoomScript.currentChooseFloor = floor;
        DrawRoomScript.drawRoomScript.TapSelectRoom(room);
    }

    // 11: 点选墙和点
    public void OnTapWallOrPoint()
    {
    }

    // 11: 点选门窗和家具
    public void OnTapDoorWinOrFurniture(TapGesture gesture)
    {
    }

    // 11: 长按删除房间
    public void longPressDeleteRoom(string roomGUID)
    {
    }

    /// <summary>
    /// 单指拖动: 按下处是墙或点(不在画墙、画矩形房间时)则拖动它, 否则平移户型, 画矩形房间时更新矩形。
    /// 拖动墙或点由 DrawRoomScript.OnFingerUp 结束(isDragWall)。
    /// </summary>
    public void wallCenterOnDragBegin(DragGesture gesture)
    {
        DrawRoomScript draw = DrawRoomScript.drawRoomScript;
        draw.MyDragBegin(1, gesture.Position);
        if (draw.isDrawRoom || draw.isDrawRectRoom)
        {
            return;
        }
        RaycastHit hit;
        if (Physics.Raycast(UICamera.mainCamera.ScreenPointToRay(gesture.StartPosition), out hit) && (hit.collider.CompareTag("Point") || hit.collider.CompareTag("Wall")))
        {
            // 墙的碰撞框在子物体BOX(或Sprite_)上, 墙物体(名为墙GUID)是它的父物体
            GameObject obj = hit.collider.name.Contains("Sprite_") || hit.collider.name.Contains("BOX") ? hit.collider.transform.parent.gameObject : hit.collider.gameObject;
            draw.isDragWall = true;
            DragPoingOrWall.current.OnDragBeing(obj, gesture.Position, false);
        }
    }

    public void wallCenterOnDragUpdate(DragGesture gesture)
    {
        if (DrawRoomScript.drawRoomScript.isDragWall)
        {
            DragPoingOrWall.current.OnDragUpDate(gesture.Position);
            return;
        }
        DrawRoomScript.drawRoomScript.MyDragMove(1, gesture.Position, gesture.DeltaMove);
    }

    public void wallCenterOnDragEnd(DragGesture gesture)
    {
        DrawRoomScript.drawRoomScript.MyDragEnd(1, gesture.Position);
    }
}

/*
 * Turns taps and drags in wall-centre-line drawing into actions on DrawRoomScript, DrawHouseImage,
 * DragPoingOrWall and DrawLineTo2D, all reached through their static instances. Taps find their
 * target through UICamera.lastHit; drag handlers find it with a raycast from where the finger went
 * down. Both map a child collider to the wall object named by the wall's GUID. Drags run through
 * MyDragBegin, MyDragMove and MyDragEnd on DrawRoomScript. While isDragWall is set, updates go to
 * DragPoingOrWall instead.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 墙中线画法(ProviderVersion 1, 户型数据直接画墙)的手势处理: 点击画点, 点选房间, 拖动(平移, 画矩形房间).
/// </summary>
public class WallCenterLineDrawScript : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest instance, so a second component replaces the first.
    /// </summary>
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
        // Stripping the suffix leaves the room GUID; for example, "abc_myFloor" gives "abc".
        // Replace removes every occurrence, not only a trailing one.
        string roomGUID = floorName.Replace("_myFloor", string.Empty);
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(roomGUID);
        // Missing rooms and rooms with DeleteStatus 1 return before UnselectedRoom, so tapping
        // such a floor keeps the current selection.
        if (room == null || room.DeleteStatus == 1)
        {
            return;
        }
        // The old room is unselected first; the tapped floor is then stored as both
        // currentChooseRoom and currentChooseFloor before TapSelectRoom gets the room data.
        DrawRoomScript.drawRoomScript.UnselectedRoom();
        GameObject floor = ShareMethods.GetFloorGObj(roomGUID);
        DrawRoomScript.drawRoomScript.currentChooseRoom = floor;
        DrawRoomScript.drawRoomScript.currentChooseFloor = floor;
        DrawRoomScript.drawRoomScript.TapSelectRoom(room);
    }

    /// <summary>
    /// 点选墙和点: 墙变绿并选中(墙的碰撞体在子物体 BOX/Sprite_ 上, 父物体以墙的GUID命名), 把它的长度、厚度、角度
    /// 以 "ClickWall" 发给原生端打开墙的弹窗; 点选中后放大碰撞区并显示选中标记, 微调作用于它
    /// </summary>
    public void OnTapWallOrPoint()
    {
        DrawRoomScript draw = DrawRoomScript.drawRoomScript;
        Collider hit = UICamera.lastHit.collider;
        if (hit == null)
        {
            return;
        }
        if (hit.CompareTag("Wall"))
        {
            GameObject wallObj = hit.name.Contains("Sprite_") || hit.name.Contains("BOX") ? hit.transform.parent.gameObject : hit.gameObject;
            RoomWallDto wall = ShareMethods.GetWallDataByGUID(wallObj.name);
            RoomPointDto beginPoint, endPoint;
            ShareMethods.GetWallBeginAndEndPoint(wall, out beginPoint, out endPoint);
            // Length and angle need both end points, so a wall missing either one is neither
            // coloured nor selected, and nothing is sent.
            if (beginPoint == null || endPoint == null)
            {
                return;
            }
            // Renderer.material gives this wall its own material instance, so the green does not
            // spread to other walls that share the material.
            wallObj.GetComponent<Renderer>().material.color = Color.green;
            draw.ChooseWallSetState(wallObj);
            draw.currentChooseWall = wallObj;
            draw.ontapGObj = wallObj;
            List<Vector2> frontVertex, behindVertex;
            List<Vector2> vertexs = ShareMethods.GetWallVertexs(wall, out frontVertex, out behindVertex);
            ChangeType changeType = new ChangeType();
            changeType.methodType = "ClickWall";
            // The length is measured from the wall's vertex outline and its two points, then
            // multiplied by ShareMethods.furnitureScale. Thickness is sent as wall.thickness times
            // 10; for example, 24 becomes 240.
            changeType.paramsAry.length = DrawHouseImage.current.GetWallLength(vertexs, beginPoint, endPoint, true) * ShareMethods.furnitureScale;
            changeType.paramsAry.Thickness = wall.thickness * 10;
            changeType.paramsAry.angle = draw.shareMathD.anglefromLine(beginPoint.MyV2(), endPoint.MyV2());
            // The native dialog may change the wall unless basicsProviderType is 2.
            changeType.paramsAry.CanChange = ShareMethods.currentProgramData.basicsProviderType != 2;
            draw._SendJsonToIOS(changeType);
        }
        else if (hit.CompareTag("Point"))
        {
            hit.GetComponent<BoxCollider>().size = new Vector3(50f, 50f, -15f);
            GlobalObject.pointChooseState.transform.localPosition = new Vector3(hit.transform.localPosition.x, hit.transform.localPosition.y, -10f);
            draw.currentChoosePoint = hit.gameObject;
            draw.isFineTuningWallAndPoint = false;
        }
    }

    /// <summary>
    /// 点选门窗和家具: 选中它(家具取点下最上层的), 双击/长按再打开它的弹窗
    /// </summary>
    public void OnTapDoorWinOrFurniture(TapGesture gesture)
    {
        Collider hit = UICamera.lastHit.collider;
        // Only colliders that carry FurnitureInfo3D count; every other hit is ignored.
        if (hit == null || hit.GetComponent<FurnitureInfo3D>() == null)
        {
            return;
        }
        // For furniture, the topmost overlapping product under the touch is asked for. If that
        // gives null, or the tag is anything else, the hit object itself is chosen.
        GameObject tapObj = hit.CompareTag("Furniture") ? ShareMethods.OverlapProductSuperstratum(gesture.Position) : null;
        if (tapObj == null)
        {
            tapObj = hit.gameObject;
        }
        DrawRoomScript.drawRoomScript.currentChooseProduct = tapObj;
        DrawLineTo2D.current.setCurDrawLine2DObj(tapObj, gesture.Position);
    }

    /// <summary>
    /// 长按删除房间: 原生端询问后以 "delete_Room" 删除当前房间
    /// </summary>
    public void longPressDeleteRoom(string roomGUID)
    {
        CSencesController.Instance.fnUserLongpressDeleteRoom();
    }

    /// <summary>
    /// 单指拖动: 按下处是墙或点(不在画墙、画矩形房间时)则拖动它, 否则平移户型, 画矩形房间时更新矩形。
    /// 拖动墙或点由 DrawRoomScript.OnFingerUp 结束(isDragWall)。
    /// </summary>
    public void wallCenterOnDragBegin(DragGesture gesture)
    {
        DrawRoomScript draw = DrawRoomScript.drawRoomScript;
        // MyDragBegin always runs first, even when the drag turns out to move a wall or a point.
        draw.MyDragBegin(1, gesture.Position);
        // While a room or a rectangle room is being drawn, no wall or point is picked up, so the
        // drag only feeds DrawRoomScript.
        if (draw.isDrawRoom || draw.isDrawRectRoom)
        {
            return;
        }
        RaycastHit hit;
        // The ray starts at StartPosition, where the finger went down, so a fast drag still picks
        // what was under the first touch.
        if (Physics.Raycast(UICamera.mainCamera.ScreenPointToRay(gesture.StartPosition), out hit) && (hit.collider.CompareTag("Point") || hit.collider.CompareTag("Wall")))
        {
            // 墙的碰撞框在子物体BOX(或Sprite_)上, 墙物体(名为墙GUID)是它的父物体
            GameObject obj = hit.collider.name.Contains("Sprite_") || hit.collider.name.Contains("BOX") ? hit.collider.transform.parent.gameObject : hit.collider.gameObject;
            draw.isDragWall = true;
            DragPoingOrWall.current.OnDragBeing(obj, gesture.StartPosition, false);
        }
    }

    public void wallCenterOnDragUpdate(DragGesture gesture)
    {
        // While isDragWall stays set, MyDragMove is skipped entirely, so the plan does not pan
        // under a dragged wall.
        if (DrawRoomScript.drawRoomScript.isDragWall)
        {
            DragPoingOrWall.current.OnDragUpDate(gesture.Position);
            return;
        }
        DrawRoomScript.drawRoomScript.MyDragMove(1, gesture.Position, gesture.DeltaMove);
    }

    public void wallCenterOnDragEnd(DragGesture gesture)
    {
        // MyDragEnd runs whether or not a wall or point was dragged, since isDragWall is not
        // checked here.
        DrawRoomScript.drawRoomScript.MyDragEnd(1, gesture.Position);
    }
}

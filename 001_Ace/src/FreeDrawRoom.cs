/*
 * Turns user-placed points into house data in two ways. CreateRoomByPoints appends points and
 * walls for a closed outline to ShareMethods.currentProgramData, then redraws the walls, ends room
 * drawing and moves the camera. createFiretOrSecondPoint drives the precise drawing engine in two
 * calls. The first call only places a marker object, and the second starts the engine's first room
 * from that marker and then destroys it. haveFirstPoint and haveSecondPoint record which of the
 * two steps has been reached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 自由画房间: 由顶点生成房间(缺的最后一个直角顶点自动补上); 精确画法的第一/第二点状态.
/// </summary>
public class FreeDrawRoom : MonoBehaviour
{
    public static FreeDrawRoom current;

    [HideInInspector]
    public bool haveFirstPoint = false;
    [HideInInspector]
    public bool haveSecondPoint = false;
    [HideInInspector]
    public GameObject firstPointGObj;

    void Awake()
    {
        current = this;
    }

    /// <summary>
    /// 由顶点生成房间: 末点与首点不在同一水平/竖直线上时补上直角顶点(首点x, 末点y), 首尾相连成墙
    /// </summary>
    public void CreateRoomByPoints(List<Vector2> points)
    {
        // With fewer than two points no wall can be formed, so nothing is added.
        if (points == null || points.Count < 2)
        {
            return;
        }
        List<Vector2> outline = new List<Vector2>(points);
        Vector2 first = outline[0];
        Vector2 last = outline[outline.Count - 1];
        // Example: for (0,0),(400,0),(400,300) the last point differs from the first by more than
        // 0.01 in both x and y, so (0,300) is added and four walls result. If the last point
        // shares x or y with the first, nothing is added.
        if (Mathf.Abs(first.x - last.x) > 0.01f && Mathf.Abs(first.y - last.y) > 0.01f)
        {
            outline.Add(new Vector2(first.x, last.y));
        }

        // Both selection markers are moved far out of view.
        GlobalObject.pointChooseState.transform.localPosition = new Vector3(10000, 10000, 10000);
        GlobalObject.wallChooseState.transform.localPosition = new Vector3(10000, 10000, 10000);

        List<RoomPointDto> pointList = new List<RoomPointDto>();
        foreach (Vector2 v in outline)
        {
            RoomPointDto roomPoint = new RoomPointDto();
            roomPoint.gUID = Guid.NewGuid().ToString();
            roomPoint.x = v.x;
            roomPoint.y = v.y;
            roomPoint.DeleteStatus = 0;
            DrawHouseImage.current.CreatePointGObj(roomPoint, v, true);
            pointList.Add(roomPoint);
            // New points are appended to the existing program data, not swapped in for it.
            ShareMethods.currentProgramData.PointList.Add(roomPoint);
        }
        for (int i = 0; i < pointList.Count; i++)
        {
            RoomWallDto roomWall = new RoomWallDto();
            roomWall.gUID = Guid.NewGuid().ToString();
            roomWall.BeginPointGUID = pointList[i].gUID;
            // The modulo wraps the last wall back to the first point; with exactly two points this
            // makes two walls between the same pair.
            roomWall.EndPointGUID = pointList[(i + 1) % pointList.Count].gUID;
            roomWall.DeleteStatus = 0;
            roomWall.thickness = ShareMethods.lineWidth;
            ShareMethods.currentProgramData.WallList.Add(roomWall);
        }

        DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList);
        DrawRoomScript.drawRoomScript.EndDrawRoom();
        // The camera target uses every point in the program data, not only this room's.
        DrawRoomScript.drawRoomScript.cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800f);
    }

    /// <summary>
    /// 精确画法的第一/第二点(引擎坐标 x, z): 第一点只做标记; 第二点让引擎开始第一个房间: 第一面墙是入户门
    /// (AccurateDrawRoom.entranceDoorData, 引擎里开口占满它的墙), 从第一点朝第二点, 门长之外到第二点是下一面墙;
    /// 闭合标记点在门的右侧(门外, 房间画在左侧). 没有入户门数据时第一面墙从第一点到第二点
    /// </summary>
    public void createFiretOrSecondPoint(Vector3 point, bool isFirst, bool isInsertUndoAndRedo)
    {
        if (isFirst)
        {
            // Placing a first point again replaces the old marker and resets haveSecondPoint.
            Destroy(firstPointGObj);
            firstPointGObj = new GameObject("firstPoint");
            firstPointGObj.transform.SetParent(GlobalObject.points.transform, false);
            // Engine x and z are stored as the marker's local x and y; the second call reads them
            // back the same way.
            firstPointGObj.transform.localPosition = new Vector3(point.x, point.z, -2f);
            haveFirstPoint = true;
            haveSecondPoint = false;
            if (isInsertUndoAndRedo)
            {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertFreeDrawUndoAndRedo(UndoOrRedoType.FreeDrawAddFirstPoint, point, point, null);
            }
            return;
        }
        // The second call needs the marker from the first call; if firstPointGObj is null, reading
        // its transform fails.
        Vector3 first = new Vector3(firstPointGObj.transform.localPosition.x, 0, firstPointGObj.transform.localPosition.y);
        Vector3 direction = (point - first).normalized;
        ChangeGaiaDefaultDoorData door = AccurateDrawRoom.current.entranceDoorData;
        BrareNia.DrawingEnginee engine = AccurateDrawCreateGObj.current.drawingEnginee;
        // Door values are divided by 10 before use. Example: first (0,0,0), point (300,0,0) and
        // door length 900 give direction (1,0,0) and doorEnd (90,0,0).
        Vector3 doorEnd = door == null ? point : first + direction * (door.length / 10);
        // In the example the flag is the midpoint (45,0,0) plus (0,0,-1)*50, that is (45,0,-50).
        List<Vector3> closingFlags = new List<Vector3> { (first + doorEnd) / 2f + new Vector3(direction.z, 0, -direction.x) * 50f };
        // The door call passes the size divided by 10, then door.length/20 (45 for 900), 0, the
        // mirror flags and the undivided size. These are integer divisions, so a length of 905
        // becomes 90.
        BrareNia.ActionResults.CommonActionResult result = door == null ? engine.Start(first, point, closingFlags)
            : engine.Start(first, doorEnd, closingFlags, Specification(door.length / 10, door.width / 10, door.height / 10),
                door.length / 20, 0, door.MirrorX, door.MirrorZ, Specification(door.length, door.width, door.height));
        // On failure only a toast is shown: haveSecondPoint stays false and the marker is kept, so
        // the second point can be tried again.
        if (!result.IsSuccess)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(result.ErrorMessage, 0);
            return;
        }
        // A wall from the room's last point to the clicked point is added only when the click lies
        // more than 1 beyond the door end; in the example 300 > 91. Without a door, doorEnd equals
        // point, so nothing is added.
        if (Vector3.Distance(first, point) > Vector3.Distance(first, doorEnd) + 1f)
        {
            BrareNia.GaiaRoom room = engine.Result.CurrentRoom;
            engine.AddPointToRoom(room, room.GetLastPoint(), point);
        }
        haveSecondPoint = true;
        Destroy(firstPointGObj);
        if (isInsertUndoAndRedo)
        {
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertFreeDrawUndoAndRedo(UndoOrRedoType.FreeDrawAddSecondPoint, first, point, null);
        }
        AccurateDrawCreateGObj.current.ClearAllAndRenderRoom(false);
    }

    static BrareNia.Specification3 Specification(int length, int width, int height)
    {
        return new BrareNia.Specification3 { Length = length, Width = width, Height = height };
    }
}

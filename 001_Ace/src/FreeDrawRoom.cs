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
        if (points == null || points.Count < 2)
        {
            return;
        }
        List<Vector2> outline = new List<Vector2>(points);
        Vector2 first = outline[0];
        Vector2 last = outline[outline.Count - 1];
        if (Mathf.Abs(first.x - last.x) > 0.01f && Mathf.Abs(first.y - last.y) > 0.01f)
        {
            outline.Add(new Vector2(first.x, last.y));
        }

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
            ShareMethods.currentProgramData.PointList.Add(roomPoint);
        }
        for (int i = 0; i < pointList.Count; i++)
        {
            RoomWallDto roomWall = new RoomWallDto();
            roomWall.gUID = Guid.NewGuid().ToString();
            roomWall.BeginPointGUID = pointList[i].gUID;
            roomWall.EndPointGUID = pointList[(i + 1) % pointList.Count].gUID;
            roomWall.DeleteStatus = 0;
            roomWall.thickness = ShareMethods.lineWidth;
            ShareMethods.currentProgramData.WallList.Add(roomWall);
        }

        DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList);
        DrawRoomScript.drawRoomScript.EndDrawRoom();
        DrawRoomScript.drawRoomScript.cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800f);
    }

    // 10: 精确画法的第一/第二点
    public void createFiretOrSecondPoint(Vector3 point, bool isFirst, bool isInsertUndoAndRedo)
    {
    }
}

/*
 * Edits the wall plan held in ShareMethods.currentProgramData. It can move the end point of the
 * wall that ends at _lastPoint to a requested length and angle, dissolve a point that sits between
 * two nearly straight walls, rename a room and push height changes to it, lift or lower the
 * hanging products, and delete a whole room together with its walls, points, floor and ceiling
 * objects, border lines, images and products. Removal never takes items out of their lists: it
 * sets DeleteStatus (or State) to 1 and hides the matching GameObjects. Each edit gathers the
 * walls it touched into a list that is handed to DrawHouseImage.current.ReloadAllWall at the end.
 * The two delete methods record one undo step through CHouse2D_UndoAndRedo. DeleteSingleRoom
 * relies on DeleteWall and on DeleteInOtherWallObj, which strips finishes from the side of a
 * shared wall that faced the removed room.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;
using System.Linq;
public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// 编辑器中不要使用
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void SetWallLengthseThinknessAngle(string jsonvalue)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallLengthseThinknessAngle start");
        ChangeType changeType = new ChangeType();
        // The parsed request supplies paramsAry.Thickness (divided by 10 below), paramsAry.length
        // (divided by the plan Scale) and paramsAry.angle in degrees.
        changeType = JsonMapper.ToObject<ChangeType>(jsonvalue);
        // Holds the walls ReloadAllWall redraws at the end. It stays empty when _lastPoint is
        // null, and the reload call still runs.
        List<RoomWallDto> list_RefreshWall = new List<RoomWallDto>();
       
        if (_lastPoint != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallLengthseThinknessAngle 1");
            RoomPointDto beginPoint = null;  //墙的始点
            // Finds the point at the other end of the wall that finishes at _lastPoint. The next
            // call then resolves that wall from the begin and end pair.
            ShareMethods.GetWallBeginPointByEndPoint(_lastPoint, out beginPoint);
            RoomWallDto modifyWall = null;
            ShareMethods.GetWallBeginAndEndPointByWall(out modifyWall, beginPoint, _lastPoint);
            list_RefreshWall.Add(modifyWall);
            // Thickness is stored as the request value divided by 10, so 240 becomes 24. It is
            // written before the overlap checks below, so a move that those checks reject still
            // keeps the new thickness but returns without the reload.
            modifyWall.thickness = changeType.paramsAry.Thickness / 10d;
           
            //修改墙的长度和宽度

            float beginAngle = shareMathD.anglefromLine(new Vector2((float)beginPoint.x, (float)beginPoint.y), new Vector2((float)_lastPoint.x, (float)_lastPoint.y));

            // Reduces both angles to whole degrees in [0,360). The int cast truncates, and C# %
            // keeps the sign, so the +360 and second % turn -90 into 270 and 450 into 90.
            int t1 = ((int)beginAngle % 360 + 360) % 360;
            int t2 = ((int)changeType.paramsAry.angle % 360 + 360) % 360;
            float newEndPosX=0;
            float newEndPosY=0;
            // Treats the angle as unchanged when the two values are within 3 degrees, including
            // across the wrap: t1 = 359 and t2 = 1 give 358, which is above 357. In that case only
            // the length changes, and the old direction is kept.
            if (Mathf.Abs(t1 - t2) < 3 || Mathf.Abs(t1 - t2) > (360 - 3))
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallLengthseThinknessAngle 2");
                // The helper receives the begin point, the current end and length/Scale. For
                // example, length 3000 with Scale 10 passes 300 plan units as the margin along the
                // begin-to-end line.
                Vector2 _newEndPoint = shareMathD.GetPointByMarginSegmentBeginPointTo2D(new Vector2((float)beginPoint.x, (float)beginPoint.y), new Vector2((float)_lastPoint.x, (float)_lastPoint.y), (float)changeType.paramsAry.length / (float)ShareMethods.currentProgramData.Scale);
                newEndPosX = _newEndPoint.x;
                newEndPosY = _newEndPoint.y;
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallLengthseThinknessAngle 3");
                // The requested angle in degrees is converted to radians for Mathf.Cos and
                // Mathf.Sin.
                float attitudeAngle = (float)changeType.paramsAry.angle * Mathf.PI / 180;
                float Scale = (float)ShareMethods.currentProgramData.Scale;
                // The positive and non-positive branches use the same formulas. The result
                // therefore depends only on whether the old end lay to the right of the begin
                // point, in which case it is strictly greater in x.
                if (attitudeAngle > 0)
                {
                    if (_lastPoint.x > beginPoint.x)
                    {
                        // y is subtracted, so a positive angle points toward smaller y. From (0,0)
                        // with angle 90, length 1000 and Scale 10, the new end is about (0,-100).
                        newEndPosX = (float)beginPoint.x + Mathf.Cos(attitudeAngle) * (float)changeType.paramsAry.length / Scale;
                        newEndPosY = (float)beginPoint.y - Mathf.Sin(attitudeAngle) * (float)changeType.paramsAry.length / Scale;
                    }
                    else
                    {
                        // When the old end was left of the begin point, or at the same x, the
                        // direction is mirrored through the begin point. Angle 0, length 1000 and
                        // Scale 10 from (0,0) give (-100,0).
                        newEndPosX = (float)beginPoint.x - Mathf.Cos(attitudeAngle) * (float)changeType.paramsAry.length / Scale;
                        newEndPosY = (float)beginPoint.y + Mathf.Sin(attitudeAngle) * (float)changeType.paramsAry.length / Scale;
                    }
                   
                }
                else
                {
                    if (_lastPoint.x > beginPoint.x)
                    {
                        newEndPosX = (float)beginPoint.x + Mathf.Cos(attitudeAngle) * (float)changeType.paramsAry.length / Scale;
                        newEndPosY = (float)beginPoint.y - Mathf.Sin(attitudeAngle) * (float)changeType.paramsAry.length / Scale;
                    }
                    else
                    {
                        newEndPosX = (float)beginPoint.x - Mathf.Cos(attitudeAngle) * (float)changeType.paramsAry.length / Scale;
                        newEndPosY = (float)beginPoint.y + Mathf.Sin(attitudeAngle) * (float)changeType.paramsAry.length / Scale;
                    }
                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallLengthseThinknessAngle 4");
            // Refuses the move when the new end would land on another live wall. For a point on a
            // segment, |AB| - |AN| - |NB| is 0, and it grows more negative the further the point
            // is off the segment. For wall (0,0)-(100,0) and new end (50,3), the value is 100 -
            // 50.09 - 50.09 ≈ -0.18, under 5, so the function returns.
            foreach (RoomWallDto w in ShareMethods.currentProgramData.WallList)
            {
                // Deleted walls are skipped, and so is the edited wall, because it always contains
                // the new end.
                if (w.DeleteStatus == 1 || modifyWall.gUID == w.gUID)
                {
                    continue;
                }
                RoomPointDto p1, p2;
                ShareMethods.GetWallBeginAndEndPoint(w, out p1, out p2);

                // A wall is ignored when either of its end points is missing or deleted, because
                // no segment can be built for it.
                if (p1 == null || p1.DeleteStatus == 1)
                {
                    continue;
                }
                if (p2 == null || p2.DeleteStatus == 1)
                {
                    continue;
                }

                Vector2 beginP = new Vector2((float)p1.x, (float)p1.y);
                Vector2 endP = new Vector2((float)p2.x, (float)p2.y);

                if (Mathf.Abs(Vector2.Distance(beginP, endP) - Vector2.Distance(beginP, new Vector2(newEndPosX, newEndPosY)) - Vector2.Distance(new Vector2(newEndPosX, newEndPosY), endP)) < 5.0f)
                {
                    // This return skips the point update, the reload and the closing log. The
                    // thickness set above stays on the wall data.
                    return;//退出函数，不执行修改操作
                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallLengthseThinknessAngle 5");
            // Runs the same test the other way round: any other live point lying near the new
            // segment from the begin point to the new end blocks the move. For begin (0,0), new
            // end (200,0) and point (100,2), the value is 200 - 100.02 - 100.02 ≈ -0.04, so the
            // move is rejected.
            foreach (RoomPointDto p in ShareMethods.currentProgramData.PointList)
            {
                if (p.DeleteStatus == 1)
                {
                    continue;
                }
                // The two ends of the edited wall lie on the segment by construction, so they are
                // excluded here.
                if (p.gUID == _lastPoint.gUID || p.gUID == beginPoint.gUID)
                {
                    continue;
                }
                Vector2 point = new Vector2((float)p.x, (float)p.y);
                Vector2 lastPoint = new Vector2((float)_lastPoint.x, (float)_lastPoint.y);
                //当前点靠近某个点
                if (Mathf.Abs(Vector2.Distance(new Vector2((float)beginPoint.x, (float)beginPoint.y), new Vector2(newEndPosX, newEndPosY)) - Vector2.Distance(point, new Vector2(newEndPosX, newEndPosY)) - Vector2.Distance(new Vector2((float)beginPoint.x, (float)beginPoint.y), point)) < 5.0f)
                {
                    return;//退出函数，不执行修改操作
                }
            }
            // The point's data and its GameObject are moved only after both checks pass. Walls
            // that share this point pick up the new position when they are redrawn.
            _lastPoint.x= newEndPosX;
            _lastPoint.y= newEndPosY;
            GameObject pointObj = ShareMethods.GetPointGObj(_lastPoint);
            pointObj.transform.localPosition = new Vector3( newEndPosX,  newEndPosY, -15);
            // While a room is being drawn, the suggested closing path is rebuilt from the moved
            // point.
            if (isDrawRoom)
            {
                DrawHouseImage.current.RefreshSuggestionClosingPath(_lastPoint);
            }
        }
        // Redraws the edited wall, or nothing wall-specific when _lastPoint was null.
        DrawHouseImage.current.ReloadAllWall(true, true, list_RefreshWall);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetWallLengthseThinknessAngle end");
    }

    #region    单点删除
    /// <summary>
    /// 删除当前拉至绿点
    /// </summary>
    /// <param name="_2dObj"></param>
    public void DeleteSinglePoint(GameObject _2dObj, bool isInsertUndoAndRedo)
    {
        ShareMethods.shareMethods.AddLogStrMessage("DeleteSinglePoint begin");
        // With no GameObject there is no point to find, and the method returns before any reload.
        if (_2dObj == null)
        {
            return;
        }
        List<RoomWallDto> list_RefreshWall = new List<RoomWallDto>();
       // Finds the live point whose gUID matches the GameObject's name. The name is the only link
       // between the object and the data.
       foreach (RoomPointDto p in ShareMethods.currentProgramData.PointList)
        {
            if (p.DeleteStatus == 1)
            {
                continue;
            }
            if (p.gUID == _2dObj.name)
            {
                List<RoomWallDto> result_beginWalls, result_endWalls;
                // Every wall touching the point is queued for redraw, even when the deletion below
                // is refused.
                ShareMethods.GetWallsByPoint(p,out  result_beginWalls, out result_endWalls);//获取当前点范围内的墙线
                list_RefreshWall.AddRange(result_beginWalls);
                list_RefreshWall.AddRange(result_endWalls);
                // Only a point joining exactly two walls can be dissolved. Any other count falls
                // through to the break and changes nothing.
                if (result_beginWalls.Count + result_endWalls.Count == 2)//相邻的两面墙
                {
                    RoomWallDto w1;
                    RoomWallDto w2;
                    //2面墙情况
                    if (result_beginWalls.Count == 0)
                    {
                        w1 = result_endWalls[0];
                        w2 = result_endWalls[1];
                    }
                    else if (result_endWalls.Count == 0)
                    {
                        w1 = result_beginWalls[0];
                        w2 = result_beginWalls[1];
                    }
                    else
                    {
                        w1 = result_beginWalls[0];
                        w2 = result_endWalls[0];
                    }

                    RoomPointDto point1, point2;
                    // point1 and point2 are the far ends of w1 and w2. After the deletion, w2 must
                    // span between them.
                    ShareMethods.GetWallAndFindAnotherPoint(w1, p, out   point1);
                    ShareMethods.GetWallAndFindAnotherPoint(w2, p, out   point2);

                    //删除点后3个点组成的面积
                    Vector2 p1 = new Vector2((float)point1.x, (float)point1.y);
                    Vector2 p2 = new Vector2((float)point2.x, (float)point2.y);
                    Vector2 p3 = new Vector2((float)p.x, (float)p.y);

                    // Removal is allowed only when the point lies within 1 unit of slack on the
                    // straight line between the far ends. With ends (0,0) and (200,0), point
                    // (100,5) gives 200 - 2 × 100.125 = -0.25 and is removed, while point (100,15)
                    // gives about -2.24 and is kept.
                    if (Mathf.Abs(Vector2.Distance(p1, p2) - Vector2.Distance(p1, p3) - Vector2.Distance(p2, p3)) < 1f)
                    {
                        // The point and w1 are retired, and w2 survives to cover both spans.
                        p.DeleteStatus = 1;
                        _2dObj.SetActive(false);
                       
                        //这面墙可以直接删除
                        w1.DeleteStatus = 1;
                        //获取当前墙对应的GameObject
                        GameObject wallObj = ShareMethods.GetWallGObj(w1);
                        if (wallObj != null)
                        {
                            wallObj.SetActive(false);
                        }

                        #region  刷新保留的墙

                        //刷新另一面墙
                        if (w2.BeginPointGUID == point1.gUID)
                        {
                            w2.EndPointGUID = point2.gUID;
                        }
                        else if (w2.EndPointGUID == point1.gUID)
                        {
                            w2.BeginPointGUID = point2.gUID;
                        }
                        // Replaces the dissolved point with point1 on whichever end of w2 does not
                        // hold point2. A w2 running from point2 to p therefore becomes point2 to
                        // point1, and its direction is kept.
                        if (w2.BeginPointGUID == point2.gUID)
                        {
                            w2.EndPointGUID = point1.gUID;
                        }
                        else if (w2.EndPointGUID == point2.gUID)
                        {
                            w2.BeginPointGUID = point1.gUID;
                        }

                        //墙壁上的产品处理
                        foreach (RoomProductDto pro in ShareMethods.currentProgramData.RoomProductDtoList)
                        {
                            if (pro.DeleteStatus == 1)
                            {
                                continue;
                            }
                            if (pro.wallGUID == w1.gUID)
                            {
                                pro.wallGUID = w2.gUID;
                            }
                        }

                        #endregion
                        // The magnifier is hidden, and both selection markers are moved to large
                        // off-screen coordinates instead of being deactivated.
                        magnifierObj.SetActive(false);
                        //隐藏2D与3D之间悬浮图标
                        GlobalObject.point_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
                        GlobalObject.pointChooseState.transform.localPosition = new Vector3(100000, 0, 0);
                        CSencesController.Instance.fnTwoClickCloseIOSUI("2");
                        if (isInsertUndoAndRedo)
                        {
                            // The undo entry stores the point, the retired wall and the kept wall
                            // in their positional slots. Callers that replay an undo pass false to
                            // avoid recording it again.
                            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.DeletePoint, p,
                                                                                        w1, null, null, null,
                                                                                         null, null, null, null, null, null, null, null, w2, null, null, null, null, null, null, null, null);//撤销
                        }
                    }
                    // The loop stops after the matching point whether or not it was dissolved, so
                    // at most one point is handled.
                    break;
                }
            }
        }
        _2dObj = null;
        //重新绘制被删除点相关的所有墙
        DrawHouseImage.current.ReloadAllWall(true,true, list_RefreshWall);
        ShareMethods.shareMethods.AddLogStrMessage("DeleteSinglePoint end");
    }
    #endregion



    /// <summary>
    /// 修改当前房间名称
    /// </summary>
    /// <param name="str"></param>
    public void ModificationRoomName(Params paramsArr)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationRoomName start");
        // Without a selected room there is nothing to rename.
        if (currentChooseRoom == null)
        {
            return;
        }
        // The room is found by the selected GameObject's name, which holds the room gUID.
        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(currentChooseRoom.name);
        roomDto.roomStyleID = paramsArr.roomStyleID;
        roomDto.name = paramsArr.RoomName;
        // The type code is stored as a string, and the JSON sent back to the host reads that
        // string form.
        roomDto.romeTypeCode = paramsArr.romeTypeCode.ToString(); 
        currentChooseRoom.transform.Find("NameLabel").GetComponent<UILabel>().text = paramsArr.RoomName;
        // With basicsProviderType 1, the height from the same request is applied through
        // SetAllRoomHeight.
        if (ShareMethods.currentProgramData.basicsProviderType==1)
        {
            SetAllRoomHeight((float)paramsArr.height);
        }
        // When areas are shown, the rulers are rebuilt so the new name and values appear.
        if (IsAreaShow == true)
        {
            ShowAreaRulers();
        }
        #region 返回房间类型和风格ID，兼容之前的版本带ProductGroupId参数
        // Sends the room's type, style ID and AIRoomID to the host as JSON.
        OntapRoomJson tempOntapRoomJson = new OntapRoomJson();
        tempOntapRoomJson.RoomType = roomDto.romeTypeCode;
        tempOntapRoomJson.StyleID = roomDto.roomStyleID.ToString();
        tempOntapRoomJson.AIRoomID = roomDto.AIRoomID;
        string tempOntapRoomJsonStr = JsonMapper.ToJson(tempOntapRoomJson);
        CSencesController.Instance.returnRoomStyleAndTypeID3DTOIOS(tempOntapRoomJsonStr); 
        #endregion
        // After saving, the first live room whose romeTypeCode is still null becomes the
        // selection: it is highlighted through TapSelectRoom and fnUserDrawPoint is called. If
        // every room has a type, the selection is left unchanged.
        foreach (RoomDto item in ShareMethods.currentProgramData.RoomList)
        {
            if (item != null && item.romeTypeCode == null && item.DeleteStatus == 0)
            {
                UnselectedRoom();

                //设置选中的房间ID
                ShareMethods.currentClickRoomGUID = item.gUID;

                //改变房间颜色
                GameObject roomObj = ShareMethods.GetFloorGObj(item.gUID);
                drawRoomScript.currentChooseRoom = roomObj;
                drawRoomScript.TapSelectRoom(item);
                CSencesController.Instance.fnUserDrawPoint();
                break;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationRoomName end");
    }

    /// <summary>
    /// 设置整个新房子的高度
    /// 实现功能：
    /// 1、所有房间的吊顶
    /// 2、所有房间的天花灯
    /// </summary>
    /// <param name="height"></param>
    public void SetAllRoomHeight(float height)
    {
        ShareMethods.shareMethods.AddLogStrMessage("SetAllRoomHeight begin");
        // ding is the height change in scene units. It is added to the y of ceiling-mounted
        // products below.
        float ding = 0;
        // With ProviderVersion 1 there is one height for the whole house. Otherwise only the
        // clicked room's height changes, and only its products move.
        RoomDto currentRoom = null;
        // With ProviderVersion 1 the whole house shares houseHeight. The change is measured
        // against it, and it is then overwritten. For example, if exceptNum × furnitureScale is
        // 10, height 2800 gives 280; against a houseHeight of 270 that makes ding = 10.
        if (ShareMethods.currentProgramData.ProviderVersion==1)
        {
            ding = height / ShareMethods.exceptNum / ShareMethods.furnitureScale - (float)ShareMethods.currentProgramData.houseHeight;
            ShareMethods.currentProgramData.houseHeight = height / ShareMethods.exceptNum / ShareMethods.furnitureScale;
        }
        else
        {
            // Otherwise only the clicked room changes, so currentClickRoomGUID must name an
            // existing room.
            currentRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            ding = height / ShareMethods.exceptNum / ShareMethods.furnitureScale - ShareMethods.returnRoomHeight(currentRoom);
            // RoomHeight is stored truncated to an int, while ding uses the unrounded value. A
            // target of 280.7 is stored as 280, but products still move by the full difference.
            currentRoom.RoomHeight = (int)(height / ShareMethods.exceptNum / ShareMethods.furnitureScale);
        }
        #region 方案1：产品分配
        ShareMethods.shareMethods.AddLogStrMessage("SetAllRoomHeight begin 22");
        foreach (RoomProductDto item in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (item == null || item.DeleteStatus == 1)
            {
                continue;
            }
            // In per-room mode, products that do not belong to the clicked room are left alone.
            if (currentRoom != null && !currentRoom.RoomProductDtoGUIDList.Contains(item.gUID))
            {
                continue;
            }
            //查找3D的产品对象
            GameObject productObj = ShareMethods.GetProduct3DGObj(item.gUID);
            if (productObj != null)
            {
                // The sort lives on the FurnitureInfo3D component of the object returned by
                // CHouse3D_Drag.getXNT.
                GameObject XNT = CHouse3D_Drag.getXNT(productObj);
                FurnitureInfo3D _dtoParms = XNT.GetComponent<FurnitureInfo3D>();
                //只有吊灯、吊顶或者梁
                if (_dtoParms.dtoParms.proSort == ProduceSortList.defaultDiaoDing || _dtoParms.dtoParms.proSort == ProduceSortList.defaultDiaoDengID || _dtoParms.dtoParms.proSort == ProduceSortList.defaultLiang)
                {
                    productObj.transform.localPosition = new Vector3(productObj.transform.localPosition.x, productObj.transform.localPosition.y + ding, productObj.transform.localPosition.z);
                    item.marginFloor = productObj.transform.localPosition.y * ShareMethods.exceptNum;
                }

            }
            else if (item.categoryID == 10110 || item.categoryID == 3305 || item.categoryID == 7333 || item.categoryID == 7396)
            {
                item.marginFloor = height / ShareMethods.furnitureScale;
            }

        } 
        #endregion
        ShareMethods.shareMethods.AddLogStrMessage("SetAllRoomHeight end");
    }
    /// <summary>
    /// 删除整个房间内容
    /// </summary>
    public void DeleteSingleRoom()
    {
        ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom start");
        // Without a selected room there is nothing to delete.
        if (currentChooseRoom == null) { return; }
        RoomDto deleteRoom = null;
        // Takes the first live room whose gUID appears anywhere in the selected object's name.
        // This is a substring match, not an equality test.
        foreach (RoomDto d in ShareMethods.currentProgramData.RoomList)
        {
            if (d != null && d.DeleteStatus != 1 && currentChooseRoom.name.Contains(d.gUID))
            {
                deleteRoom = d;
                break;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom 1");
        
        List<RoomWallDto> list_RefreshWall = new List<RoomWallDto>();//需要刷新整面墙
        // If no room matches, no data changes. The reload and the clearing of currentChooseRoom
        // below still run.
        if (deleteRoom != null)
        {
            //改变选中的房间 颜色 2016/1/22
            ShareMethods.currentClickRoomGUID = string.Empty;
            UnselectedRoom();
            // These lists feed the single undo record written at the end. list_Product is filled
            // only in the product loop further down.
            List<RoomPointDto> list_Point = new List<RoomPointDto>();
            List<RoomWallDto> list_Wall = new List<RoomWallDto>();
            List<RoomProductDto> list_Product = new List<RoomProductDto>();
            ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom start");
            //删掉老房间，归属于该房间的墙壁
            foreach (string wallGUID in deleteRoom.WallGUIDList)
            {
                RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUID);
                if (wallDto != null && wallDto.DeleteStatus != 1)
                {
                    bool _is = false;
                    foreach (RoomDto r in ShareMethods.currentProgramData.RoomList)
                    {
                        if (r != null && r.DeleteStatus != 1 && r.gUID != deleteRoom.gUID && r.WallGUIDList.Contains(wallDto.gUID)) 
                        {
                            _is = true;
                            break;
                        }
                    }
                    if (!_is)
                    {
                        GameObject wallObj = ShareMethods.GetWallGObj(wallDto);
                        if (wallObj != null)
                        {
                            DeleteWall(wallObj, false, false);
                        }
                        // The wall is recorded for undo even when it has no GameObject.
                        list_Wall.Add(wallDto);
                    }
                    else 
                    {
                        DeleteInOtherWallObj(deleteRoom, wallDto);
                    
                    }
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom 墙壁");
            //删掉关于老房间点
            foreach (string pointGUID in deleteRoom.PointGUIDList)
            {
                RoomPointDto pointDto = ShareMethods.GetPointDataByGUID(pointGUID);
                if (pointDto != null && pointDto.DeleteStatus != 1)
                {

                    List<RoomWallDto> pointBeginWallList = null;
                    List<RoomWallDto> pointEndWallList = null;
                    ShareMethods.GetWallsByPoint(pointDto, out pointBeginWallList, out pointEndWallList);
                    if (pointBeginWallList.Count + pointEndWallList.Count == 0)
                    {
                        GameObject pointObj = ShareMethods.GetPointGObj(pointDto);
                        if (pointObj != null) {
                            pointObj.SetActive(false);
                        }
                       

                        pointDto.DeleteStatus = 1;
                        list_Point.Add(pointDto);
                    }
                    else if (pointBeginWallList.Count + pointEndWallList.Count == 1)
                    {

                    }
                    else if (pointBeginWallList.Count + pointEndWallList.Count == 2)
                    {
                        List<RoomPointDto> _other_p;
                        ShareMethods.GetDragPointObtainOtherPoint(pointDto, out _other_p);
                        // The point is dissolved when the value shareMathD.Angle returns for the
                        // two neighbours and the point is within 5 of 0 or of 180.
                        if ((Mathf.Abs(shareMathD.Angle(new Vector2((float)_other_p[0].x, (float)_other_p[0].y),
                                                  new Vector2((float)_other_p[1].x, (float)_other_p[1].y),
                                                  new Vector2((float)pointDto.x, (float)pointDto.y))) < 5f)
                             || (Mathf.Abs(shareMathD.Angle(new Vector2((float)_other_p[0].x, (float)_other_p[0].y), new Vector2((float)_other_p[1].x, (float)_other_p[1].y), new Vector2((float)pointDto.x, (float)pointDto.y)) - 180) < 5f))
                        {

                            GameObject _3dpointObj = ShareMethods.GetPointGObj(pointDto);
                            if (_3dpointObj != null)
                            {
                                _3dpointObj.SetActive(false);
                            }

                         
                            pointDto.DeleteStatus = 1;
                            list_Point.Add(pointDto);

                            // For a wall that began at the dissolved point, the loop sets its
                            // begin to the neighbour that is not its own end, so it now runs
                            // between the two neighbours. The same is done for walls that ended
                            // there.
                            foreach (RoomWallDto _w in pointBeginWallList)
                            {
                                foreach (RoomPointDto p in _other_p)
                                {
                                    if (p.gUID != _w.EndPointGUID)
                                    {
                                        _w.BeginPointGUID = p.gUID;
                                        list_RefreshWall.Add(_w);
                                    }
                                }

                            }
                            foreach (RoomWallDto _w in pointEndWallList)
                            {
                                foreach (RoomPointDto p in _other_p)
                                {
                                    if (_w.BeginPointGUID != p.gUID)
                                    {
                                        _w.EndPointGUID = p.gUID;
                                        list_RefreshWall.Add(_w);
                                    }
                                }
                               
                            }
                        }
                    }
                    // The walls are refreshed after each live point so the next GetWallsByPoint
                    // call sees the rewired ends.
                    ShareMethods.RefreshAllWall();
                }
            }


            ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom 点");
            // list_Product is still empty here, because it is filled only in the product loop
            // below, so this block always runs.
            if (list_Product.Count == 0)
            {
                foreach (string productguid in deleteRoom.PointGUIDList)
                {
                    RoomPointDto product = ShareMethods.GetPointDataByGUID(productguid);
                    // Only the points the deletion retired (DeleteWall drops a wall's loose ends);
                    // the corners a neighbouring room keeps stay out of the undo step.
                    if (product != null && product.DeleteStatus == 1)
                    {
                        list_Point.Add(product);
                    }
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom 2");
            //关闭该房间的天花对象
            foreach (GameObject ceilingObj in CHouse3D.all3DCeilingParent)
            {
                if (ceilingObj != null && ceilingObj.name.Contains(deleteRoom.gUID))
                {
                    ceilingObj.SetActive(false);
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom 3");
            //关闭该房间的地面对象
            foreach (GameObject floorObj in CHouse3D.all3DFloorParent)
            {
                if (floorObj != null && floorObj.name.Contains(deleteRoom.gUID))
                {
                    floorObj.SetActive(false);
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom 4");
            //删除波打线
            if (deleteRoom.BoDaXianList != null && deleteRoom.BoDaXianList.Count > 0)
            {
                foreach (BoDaXianDto bd in deleteRoom.BoDaXianList)
                {
                    if (bd == null)
                    {
                        continue;
                    }
                    bd.DeleteStatus = 1;
                    List<GameObject> bd3DObjs = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(bd, false);
                    for (int i = 0; i < bd3DObjs.Count; i++)
                    {
                        if (bd3DObjs[i] == null)
                        {
                            continue;
                        }
                        bd3DObjs[i].SetActive(false);
                    }

                    List<GameObject> bd2DObjs = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs2D(bd, false);
                    for (int i = 0; i < bd2DObjs.Count; i++)
                    {
                        if (bd2DObjs[i] == null)
                        {
                            continue;
                        }
                        bd2DObjs[i].SetActive(false);
                    }
                }


            }

            ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom 5");
            //删除自定义2D图片
            foreach (HouseUsedCustomImage img in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                if (img == null || img.State == 1)
                {
                    continue;
                }
                if (img.WallGUID == deleteRoom.gUID)
                {
                    img.State = 1;
                    if (img.ShowType == CustomImageType.JuZhong)
                    {
                        GameObject juzhongImageObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.furniturePanel, img.gUID);
                        if (juzhongImageObj != null)
                        {
                            juzhongImageObj.SetActive(false);
                        }
                    }
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom 产品");
            //删除产品DeleteStatus改为1，并且在2D层，一块删除
            List<HouseGroupProduct> deleteGroup = new List<HouseGroupProduct>();
            // Live products are recorded for undo. A grouped product hides its top group's 2D and
            // 3D nodes once, because deleteGroup ensures each group is handled once. A single
            // product is deleted through ChangeProduct, using its 2D object first and its 3D
            // object otherwise.
            foreach (string productDtoGUID in deleteRoom.RoomProductDtoGUIDList)
            {
                RoomProductDto productDto = ShareMethods.GetProductDataByGUID(productDtoGUID);
                if (productDto == null)
                {
                    continue;
                }
                if (productDto.DeleteStatus == 0)
                {
                    list_Product.Add(productDto);
                }
                HouseGroupProduct groupSub = null;//子组
                HouseGroupProduct groupCur = null;//当前组
                ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(productDtoGUID, out groupSub, out groupCur);
                if (groupCur != null)
                {
                    if (!deleteGroup.Contains(groupCur))
                    {
                        deleteGroup.Add(groupCur);
                        GameObject gObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(groupCur.GUID);
                        gObj.SetActive(false);
                        if (ShareMethods.shareMethods.getGroupNodeObjIn3D(groupCur.GUID) != null)
                        {
                            GameObject gObj3d = ShareMethods.shareMethods.getGroupNodeObjIn3D(groupCur.GUID);
                            // The current XNT is cleared before the group's 3D node is hidden.
                            DrawWallSizeInfo.current.setCurrentXNTNull();
                            gObj3d.SetActive(false);
                        }

                    }

                }
                else
                {
                    //单品
                    GameObject productObj = ShareMethods.GetProductGObj(productDtoGUID);
                    if (productObj != null)
                    {
                        ChangeProduct.Instance.DeleteFurniture(productObj, false, false);
                    }
                    else
                    {
                        GameObject productObj1 = ShareMethods.GetProduct3DGObj(productDtoGUID);
                        if (productObj1 != null)
                        {
                            ChangeProduct.Instance.DeleteFurniture(productObj1, false, true);
                        }
                    }
                }
            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteSingleRoom 6");
            // The collected groups, their sub-groups and every product in them are marked deleted
            // here. The grouped products' data flags are set only in this step.
            if (deleteGroup != null && deleteGroup.Count > 0)
            {
                //有组合件
                foreach (HouseGroupProduct g in deleteGroup)
                {
                    if (g == null)
                    {
                        continue;
                    }
                    List<HouseGroupProduct> subGroup = ShareMethods.shareMethods.GetGroupSubGroups(g);
                    foreach (HouseGroupProduct s in subGroup)
                    {
                        if (s == null)
                        {
                            continue;
                        }
                        s.DeleteStatus = 1;
                        List<string> s_productDto = ShareMethods.shareMethods.GetGroupSubProduct(s);
                        foreach (string productstr in s_productDto)
                        {
                            RoomProductDto prosgd = ShareMethods.GetProductDataByGUID(productstr);
                            if (prosgd != null)
                            {
                                prosgd.DeleteStatus = 1;
                            }
                        }
                    }

                    g.DeleteStatus = 1;
                    List<string> productDto = ShareMethods.shareMethods.GetGroupSubProduct(g);
                    foreach (string productstr in productDto)
                    {
                        RoomProductDto pro = ShareMethods.GetProductDataByGUID(productstr);
                        if (pro != null)
                        {
                            pro.DeleteStatus = 1;
                        }
                    }

                }
            }


            // One undo entry holds the room, its points, walls, products and groups, so the whole
            // deletion can be undone in a single step.
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.DeleteRoom, null, null,
                                                                        deleteRoom, null, null, null, null, null, list_Point,
                                                                        null, list_Wall, list_Product,
                                                                        null, null, null, null, null, null, null, null, null, deleteGroup);//撤销
            // The deleted walls join the redraw list.
            list_RefreshWall.AddRange(list_Wall);
        }
        ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom end");
        DrawHouseImage.current.ReloadAllWall(true, true, list_RefreshWall);
        // The selection is cleared after the reload, whether or not a room was deleted.
        currentChooseRoom = null;
        ShareMethods.CheckZuHeBtnShowOrHidden();

        ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom end");

    }
    /// <summary>
    /// Clears the side of a wall that faced the deleted room: the texture, the YaoXian entries on
    /// that side and the TiJiaoXian and DingXian IDs. The other side of the wall keeps its
    /// finishes.
    /// </summary>
    public void DeleteInOtherWallObj(RoomDto deleteRoom, RoomWallDto _wall)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteInOtherWallObj start");
        RoomDto roomA = null;
        RoomDto roomB = null;
        // roomA and roomB are the rooms on the wall's two mesh sides. Either one may be null.
        ShareMethods.Get2DWallMeshInRoom(_wall, out roomA, out roomB);


        bool _isA = false;
        bool _isB = false;

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteInOtherWallObj 1");
        // A side is cleared only when its room is the deleted room. A gUID of five characters or
        // fewer never matches.
        if (roomA != null&&roomA.gUID.Length > 5 && roomA.gUID == deleteRoom.gUID)
        {
            _isA = true;
        }
        if (roomB != null && roomB.gUID.Length > 5 && roomB.gUID == deleteRoom.gUID)
        {
            _isB = true;
        }
        if (_isA)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteInOtherWallObj 2");
            // An empty texture ID or "0" counts as no texture. Otherwise the ID and the texture's
            // ProductID are both blanked.
            if (_wall.WallmeshATextureID != null && _wall.WallmeshATextureID.Length > 0 && _wall.WallmeshATextureID != "0")
            {
                _wall.WallmeshATextureID = string.Empty;
                _wall.WallMeshATex.ProductID = string.Empty;
            }
            if (_wall.YaoXianList != null && _wall.YaoXianList.Count > 0)
            {
                
                foreach (YaoXianDto y in _wall.YaoXianList)
                {
                    if (y.DeleteStatus == 1)
                    {
                        continue;
                    }
                    // On side A, entries whose WallMeshName contains "b" (ignoring case) are kept.
                    // Every other live entry is marked deleted and removed through deleteYaoXian.
                    if (y.WallMeshName.ToLower().Contains("b"))//去掉不删除的老的墙体工艺
                    {
                        continue;
                    }
                    y.DeleteStatus = 1;
                    DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(y);
                }
            }

            // Non-empty IDs are parsed as integers, so they are expected to be numeric strings. A
            // parsed value of 0 counts as unset and is left as it is.
            if (_wall.WallMeshATiJiaoXianID != null && _wall.WallMeshATiJiaoXianID.Length > 0 && int.Parse(_wall.WallMeshATiJiaoXianID) != 0)
            {
                _wall.WallMeshATiJiaoXianID = string.Empty;
            }
            if (_wall.WallMeshADingXianID != null && _wall.WallMeshADingXianID.Length > 0 && int.Parse(_wall.WallMeshADingXianID) != 0)
            {
                _wall.WallMeshADingXianID = string.Empty;
            }
        }
        // Side B mirrors side A. If both rooms are the deleted room, both sides are cleared.
        if (_isB)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteInOtherWallObj 3");
            if (_wall.WallmeshBTextureID != null && _wall.WallmeshBTextureID.Length > 0 && _wall.WallmeshBTextureID != "0")
            {
                _wall.WallmeshBTextureID = string.Empty;
                _wall.WallMeshBTex.ProductID = string.Empty;
            }
            if (_wall.YaoXianList != null && _wall.YaoXianList.Count > 0)
            {
                foreach (YaoXianDto y in _wall.YaoXianList)
                {
                    if (y.DeleteStatus == 1)
                    {
                        continue;
                    }
                    // On side B, entries whose WallMeshName contains "a" are kept, so side A's
                    // entries survive.
                    if (y.WallMeshName.ToLower().Contains("a"))//去掉不删除的老的墙体工艺
                    {
                        continue;
                    }
                    y.DeleteStatus = 1;
                    DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(y);
                }
            }


            if (_wall.WallMeshBTiJiaoXianID != null && _wall.WallMeshBTiJiaoXianID.Length > 0 && int.Parse(_wall.WallMeshBTiJiaoXianID) != 0)
            {
                _wall.WallMeshBTiJiaoXianID = string.Empty;
            }
            if (_wall.WallMeshBDingXianID != null && _wall.WallMeshBDingXianID.Length > 0 && int.Parse(_wall.WallMeshBDingXianID) != 0)
            {
                _wall.WallMeshBDingXianID = string.Empty;
            }

        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteInOtherWallObj end");
    }
}

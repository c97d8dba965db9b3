/*
 * Routes a press, move and release on a 2D floor-plan object to point or wall handlers, chosen
 * each time by the touched object's tag "Point" or "Wall". OnDragBeing must come first: it stores
 * the object in currentObj and, for a point, looks up currentPoint, which the update, fine-tune
 * and limit methods read. OnDragEnd clears currentObj, so later update or end calls return early
 * until the next press. When a drag begins, each live wall-hung product's distance from its wall's
 * begin point goes into allguashiDics, an undo entry is inserted and DrawRoomScript is told the
 * move began. When it ends, each recorded product gets a new location from that distance through
 * ShareMethods.GetDisStartPointLocation, is projected onto a side of its wall chosen by its room,
 * and takes the wall's angle. A point step applies only if three checks pass, and a wall step only
 * if both its end points pass LimitCurrentPointAngle.
 */
using UnityEngine;
using System.Collections.Generic;

public class DragPoingOrWall : MonoBehaviour {

    /// <summary>
    /// Set in Awake to the instance that woke, so other scripts reach the drag handler through this
    /// static field; if more than one instance exists, only the last one to wake is kept here.
    /// </summary>
    public static DragPoingOrWall current = null;

    /// <summary>
    /// 当前点
    /// </summary>
    GameObject currentObj;
    /// <summary>
    /// 当前拖动的情况下的挂件（边线对应的幻影 可能会引用错）
    /// </summary>
    private Dictionary<string, float> allguashiDics = null;
    /// <summary>
    /// 当前拖动的点的数据
    /// </summary>
    RoomPointDto currentPoint = null;

    /// <summary>
    /// Set by DragUpDateWall and MoveFineTuningWall, read and cleared by DragEndWall. A wall
    /// pressed and released with no accepted update in between skips MoveWallEnd, the 3D wall
    /// refresh and the overlap removal.
    /// </summary>
    bool isDrag = false;

    /// <summary>
    /// Local position of the point when its press began. DragEndPoint calls MovePointEnd only if
    /// the point ended at least 1 unit away from it, so a tap without movement does not count as a
    /// move.
    /// </summary>
    Vector3 oldPosition = new Vector3();

    /// <summary>
    /// For points, holds the position just before the latest accepted drag step or fine-tune;
    /// LimitCurrentPointIntersection uses it as the target when not dragging. For walls,
    /// MoveFineTuningWall copies currentWallVs into it before stepping.
    /// </summary>
    Vector3 LastTargetPos = new Vector3();
    /// <summary>
    /// Target of the latest wall fine-tune step; LimitCurrentPointAngle reads it as the target
    /// position when called with isDrags false.
    /// </summary>
    Vector3 CurTargetPos = new Vector3();

    /// <summary>
    /// Press position on the wall in GlobalObject.lines local space. Each accepted drag step adds
    /// the applied axis delta to it, so the next delta is measured from where the wall now is.
    /// Example: pressed at y 100, cursor at y 130 on a horizontal wall gives a step of 30 and
    /// currentWallVs.y becomes 130.
    /// </summary>
    Vector3 currentWallVs = new Vector3();

    void Awake() {
        // Each new instance replaces the static reference, so scripts reach the most recently
        // awakened handler.
        current = this;
    }

    /// <summary>
    /// 当前遥控不加UI的点 按下位置 触摸到的控制点
    /// </summary>
    public void OnDragBeing(GameObject _currentObj, Vector2 fingerPos, bool isUI) {
        // Remembered for every later update and end call; the tag is checked again on each of
        // them, so an object tagged neither Point nor Wall is stored but does nothing.
        currentObj = _currentObj;
        if (_currentObj.CompareTag("Point")) {
            DrawRoomScript.drawRoomScript.WallWithJudgementRightAngle(currentObj);
            // The point object's name is its point GUID; the data found here stays in currentPoint
            // until the next press on a point, and the point-drag checks and MoveFineTuningPoint
            // all read it.
            currentPoint = ShareMethods.GetPointDataByGUID(currentObj.name);
            DragBeingPoint(isUI);
        } 
            
        else if (_currentObj.CompareTag("Wall")) {
            // The press uses the fingerPos passed in, while the update handlers read
            // Input.mousePosition directly.
            Ray ray = UICamera.mainCamera.ScreenPointToRay(fingerPos);
            RaycastHit hit;
            // If the ray hits no collider, currentWallVs keeps whatever value it held from the
            // previous wall press.
            if (Physics.Raycast(ray, out hit)) {
                //飞机状态时 模型的 坐标时反过来的所以需要用方法 InverseTransformPoint()
                currentWallVs = GlobalObject.lines.transform.InverseTransformPoint(hit.point);
            }
             // Called whether or not the ray hit, so a wall drag always starts once a wall is
             // pressed.
             DragBeginWall(isUI);
        }
    }

    /// <summary>
    /// 拖动中
    /// </summary>
    public void OnDragUpDate(Vector2 fingerPos) {
        // Ignores updates when no press is active, including after OnDragEnd has cleared
        // currentObj.
        if (currentObj == null)
        {
            return;
        }
        if (currentObj.CompareTag("Point"))
        {
            DragUpDatePoint();
        }
        else if (currentObj.CompareTag("Wall"))
        {
            DragUpDateWall();
        }
    }

    public void OnDragEnd(Vector2 fingerPos, bool isUI) {
        // A release with no active press does nothing.
        if (currentObj == null)
        {
            return;
        }
        if (currentObj.CompareTag("Point"))
        {
            DragEndPoint();
        }
        else if (currentObj.CompareTag("Wall"))
        {

            DragEndWall(isUI);
        }
        // Ends the gesture; MoveFineTuningWall returns early while this is null, so wall nudges
        // work only between a press and its release.
        currentObj = null;
    }

    /// <summary>
    /// 处理当前选中点
    /// </summary>
    private void DragBeingPoint(bool isUI) {
        if (currentObj == null) {
            return;
        }
        // Sets up a point drag: resets the previously chosen wall, marks and enlarges the pressed
        // point, records wall-hung products, inserts the undo entry, opens the magnifier and tells
        // DrawRoomScript the point move began.
        ShareMethods.shareMethods.AddLogStrMessage("DragBeingPoint isUI =" + isUI);
        if (DrawRoomScript.drawRoomScript.currentChooseWall != null) {
            // Puts the previously selected wall back to its unselected colour. The Lanrotix
            // provider draws walls as NGUI UITextures and the others use a Renderer material, so
            // every colour change branches on ProviderVersion.
            if (DrawRoomScript.drawRoomScript.facsimileState) {
                if (ShareMethods.currentProgramData.ProviderVersion == (int)ProviderVersion.Lanrotix) {
                    //将选中的墙 恢复为默认颜色 
                    DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.facsimileWallColor;
                }
                else {
                    //将选中的墙 恢复为默认颜色 
                    DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.facsimileWallColor;
                }
            }
            else {
                if (ShareMethods.currentProgramData.ProviderVersion == (int)ProviderVersion.Lanrotix) {
                    //将选中的墙 恢复为默认颜色 
                    DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.defaultWallColor;
                }
                else {
                    //将选中的墙 恢复为默认颜色 
                    DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
                }
            }
            // Puts the old wall's BOX child collider back to 30 units on its y axis with zero
            // depth on z. Markers in this code are hidden by parking them far away rather than by
            // deactivation; here the wall marker is parked only when the BOX child exists.
            GameObject boxObj0 = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.currentChooseWall, "BOX");
            if (boxObj0 != null) {
                BoxCollider boxCollider = boxObj0.GetComponent<BoxCollider>();
                if (boxCollider != null) {
                    boxCollider.size = new Vector3(boxCollider.size.x, 30f, 0);
                }

                //将当前选中的墙的 选中状态 隐藏 
                GlobalObject.wallChooseState.transform.localPosition = new Vector3(100000, 0, 0);
            }

        }
        ShareMethods.shareMethods.AddLogStrMessage("DragBeingPoint 11");
        //将当前点的 选中状态 显示 
        GlobalObject.pointChooseState.transform.localPosition = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y, -10f);
        // Enlarges the pressed point's collider to 50 by 50 while it is chosen; DragBeginWall
        // later shrinks the chosen point's collider back to 30 by 30 when a wall is pressed.
        BoxCollider boxC = currentObj.GetComponent<BoxCollider>();
        boxC.size = new Vector3(50f, 50f, -15f);
        // Stored so that a later wall press can find and reset this point.
        DrawRoomScript.drawRoomScript.currentChoosePoint = currentObj.gameObject;

        DrawRoomScript.drawRoomScript.isFineTuningWallAndPoint = false;

        // Copied component by component; DragEndPoint compares the final position against it.
        oldPosition = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y, currentObj.transform.localPosition.z);
        // Only a press that did not come from UI closes the second iOS UI layer.
        if (!isUI) {
            //关闭IOS的UI2层
            CSencesController.Instance.fnTwoClickCloseIOSUI("2");
        }

        ShareMethods.shareMethods.AddLogStrMessage("DragBeingPoint 22");
        //记录挂件的值
        allguashiDics = new Dictionary<string, float>();

        // Kept true for the whole drag; DragEndPoint sets it back to false.
        DrawRoomScript.drawRoomScript.isMovePointOrWall = true;

        // Records every live product attached to any wall, not only to the walls touching this
        // point, as its straight-line distance from its wall's begin point. Example: begin point
        // (0,0) and coordinate "30_40" store 50.
        foreach (RoomProductDto pDto in ShareMethods.currentProgramData.RoomProductDtoList) {
            if (pDto == null || pDto.DeleteStatus == 1)
                continue;
            if (pDto.wallGUID != null) {
                RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(pDto.wallGUID);
                if (wallDto != null) {
                    RoomPointDto point1 = null;
                    RoomPointDto point2 = null;
                    ShareMethods.GetWallBeginAndEndPoint(wallDto, out point1, out point2);

                    if (point1 != null) {
                        Vector2 pointV2 = new Vector2((float)point1.x, (float)point1.y);
                        // coordinate must hold two numbers joined by an underscore; fewer than two
                        // parts would make the index into nameSplit throw.
                        string[] nameSplit = pDto.coordinate.Split("_"[0]);
                        Vector2 productV2 = new Vector2(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(nameSplit[0]), DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(nameSplit[1]));
                        allguashiDics.Add(pDto.gUID, Vector2.Distance(pointV2, productV2));
                    }

                }
            }
        }
        // Static flag shared with other scripts; it stays true until DragEndPoint clears it.
        ShareMethods.isDragWallandPoint = true;
        // Looked up by name again, so this is the same point that currentPoint holds.
        RoomPointDto drayPoint = ShareMethods.GetPointDataByGUID(currentObj.name);
        ShareMethods.shareMethods.AddLogStrMessage("DragBeingPoint 33");
        List<RoomWallDto> walls1 = null;
        List<RoomWallDto> walls2 = null;
        // Only walls in walls1 that begin at the point and walls in walls2 that end at it are used
        // below, each contributing the live point at its other end once.
        ShareMethods.GetWallsByPoint(drayPoint, out walls1, out walls2);

        // Neighbour points whose walls follow the dragged point, handed to the undo entry.
        List<RoomPointDto> relevantPoints = new List<RoomPointDto>();//点的跟随关系

        foreach (RoomWallDto wallDto in walls1) {
            if (wallDto != null && wallDto.DeleteStatus == 0) {
                if (drayPoint != null && wallDto.BeginPointGUID == drayPoint.gUID) {
                    RoomPointDto beginPoint = ShareMethods.GetPointDataByGUID(wallDto.EndPointGUID);
                    if (beginPoint != null && beginPoint.DeleteStatus == 0) {
                        if (!relevantPoints.Contains(beginPoint)) {
                            relevantPoints.Add(beginPoint);
                        }
                    }
                }
            }
        }
        foreach (RoomWallDto wallDto in walls2) {
            if (wallDto != null && wallDto.DeleteStatus == 0) {
                if (drayPoint != null && wallDto.EndPointGUID == drayPoint.gUID) {
                    RoomPointDto endPoint = ShareMethods.GetPointDataByGUID(wallDto.BeginPointGUID);
                    if (endPoint != null && endPoint.DeleteStatus == 0) {
                        if (!relevantPoints.Contains(endPoint)) {
                            relevantPoints.Add(endPoint);
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("DragBeingPoint 44");
        List<GameObject> drapoints = new List<GameObject>();
        drapoints.Add(currentObj.gameObject);

        // Inserted before any position changes, with the point, its neighbour points, both wall
        // lists and the dragged object.
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.MovePoint, drayPoint, null, null, null, null, null, null, relevantPoints, null, walls1, walls2, null, null, null, null, null, drapoints, null, null, null, null, null);

        // The magnifier is reparented beside the point, 40 units above it and at z -200, with unit
        // scale so it ignores any earlier scale.
        DrawRoomScript.drawRoomScript.magnifierObj.SetActive(true);
        DrawRoomScript.drawRoomScript.magnifierObj.transform.parent = currentObj.transform.parent;
        DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y + 40, -200);
        DrawRoomScript.drawRoomScript.magnifierObj.transform.localScale = new Vector3(1f, 1f, 1f);
        ShareMethods.shareMethods.AddLogStrMessage("DragBeingPoint 55");
        // Fits the magnifier camera's viewport around the magnifier's screen position: a 124-unit
        // square shifted 63 left and 20 down, scaled from the iOS reference size to the screen and
        // by the house anchor's x scale. Example: Screen.width twice iOSDefScreenWidth and scale 1
        // give a 248-pixel width and a left edge 126 pixels left. The y offset uses the width
        // ratio and the height uses the height ratio.
        Vector3 pos = UICamera.mainCamera.WorldToScreenPoint(DrawRoomScript.drawRoomScript.magnifierObj.transform.position);
        float sharev1 = GlobalObject.houseAnchor.transform.localScale.x;
        float xx = pos.x - 63 * Screen.width / ShareMethods.iOSDefScreenWidth * sharev1;
        float yy = pos.y - 20 * Screen.width / ShareMethods.iOSDefScreenWidth * sharev1;
        float ww = 124 * Screen.width / ShareMethods.iOSDefScreenWidth * sharev1;
        float hh = 124 * Screen.height / ShareMethods.iOSDefScreenHeight * sharev1;
        DrawRoomScript.drawRoomScript.magnifyCamera.pixelRect = new Rect(xx, yy, ww, hh);


        // Called last, after the undo entry exists and the magnifier is placed.
        DrawRoomScript.drawRoomScript.MovePointBegin(currentObj.gameObject);
        ShareMethods.shareMethods.AddLogStrMessage("drag2d point fnPressDoing begin begin");
    }
    /// <summary>
    /// 拖动点结束
    /// </summary>
	private void DragEndPoint()
    {
        // Closes the magnifier, clears the move flag and removes the follow-mouse helpers before
        // any data is changed.
        DrawRoomScript.drawRoomScript.magnifierObj.SetActive(false);
        DrawRoomScript.drawRoomScript.isMovePointOrWall = false;
        DrawRoomScript.drawRoomScript.RemoveFollowMouseGObjAndLine();
        // Example: a point pressed at (100,100) and released at (100.5,100) moved 0.5, so
        // MovePointEnd is skipped.
        if (Vector3.Distance(oldPosition, currentObj.transform.localPosition) >= 1f)
        {
            DrawRoomScript.drawRoomScript.MovePointEnd(currentObj.gameObject);
        }

        // Re-places every product recorded at press time. Because the press recorded products on
        // all walls, products on walls the drag did not touch are rewritten too.
        if (allguashiDics != null && allguashiDics.Count > 0 && ShareMethods.currentProgramData.RoomProductDtoList != null && ShareMethods.currentProgramData.RoomProductDtoList.Count > 0) {
            foreach (RoomProductDto pDto in ShareMethods.currentProgramData.RoomProductDtoList) {
                if (pDto == null || pDto.DeleteStatus == 1)
                    continue;
                if (allguashiDics.ContainsKey(pDto.gUID)) {
                    // Gets a new location from the product's wall GUID and the distance stored at
                    // press time.
                    Vector2 endPoint = ShareMethods.GetDisStartPointLocation(pDto.wallGUID, allguashiDics[pDto.gUID]);

                    // Only products that fnGetProducts resolves from productID are re-placed; the
                    // others keep their coordinate and angle.
                    Products proSigel = CSencesController.Instance.fnGetProducts(pDto.productID);
                    if (proSigel != null) {
                        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(pDto.wallGUID);
                        RoomDto room1 = null;
                        RoomDto room2 = null;

                        //找出挂件下边的房间
                        ShareMethods.Get2DWallMeshInRoom(wallDto, out room1, out room2);

                        RoomPointDto point1 = null;
                        RoomPointDto point2 = null;
                        ShareMethods.GetWallBeginAndEndPoint(wallDto, out point1, out point2);
                        if (point1 != null) {
                            // getp gets both wall ends and the thickness. The product's own room
                            // decides which pair of its results the location is projected onto:
                            // room1 uses entries 2 and 3, room2 entries 0 and 1. If RoomDtoGuid
                            // matches neither room, coordinate is left as it was, but the angle is
                            // still set below.
                            Vector2[] result = DrawRoomScript.drawRoomScript.shareMathD.getp(
                                new Vector2((float)point1.x, (float)point1.y),
                                new Vector2((float)point2.x, (float)point2.y), (float)wallDto.thickness);
                            //挂上贴图之前纠正位置（2015-3-13  新增）
                            if (room1 != null && room1.gUID == pDto.RoomDtoGuid) {
                                //获取垂线结果；//double
                                endPoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(endPoint, result[2], result[3]);
                                // Written back in the same "x_y" form that the press parses.
                                pDto.coordinate = endPoint.x.ToString() + "_" + endPoint.y.ToString();
                            }
                            else if (room2 != null && room2.gUID == pDto.RoomDtoGuid) {
                                //获取垂线结果；//double
                                endPoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(endPoint, result[0], result[1]);
                                pDto.coordinate = endPoint.x.ToString() + "_" + endPoint.y.ToString();
                            }

                            // The product's angle follows the wall's direction from begin point to
                            // end point.
                            pDto.angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2((float)point1.x, (float)point1.y), new Vector2((float)point2.x, (float)point2.y));
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("drag2d point fnPressDoing end 33333");

        // Released here, after products are re-placed, so other scripts see the drag as running
        // until this point.
        ShareMethods.isDragWallandPoint = false;
        //隐藏颜色框
        GlobalObject.point_choosestate.transform.localPosition = new Vector3(10000f, 10000f, 10000f);
        // 避免鼠标左键移动时 发生了OnDrop事件 执行下面的代码 导致 错误
        if (DrawRoomScript.drawRoomScript.isDrawRoom)
        {
            // pointChooseState is hidden only while drawing a room; otherwise the chosen point
            // keeps its marker.
            GlobalObject.pointChooseState.transform.localPosition = new Vector3(10000, 10000, 10000);
        }  
        // Runs after every point release, moved or not; the wall release runs it only after an
        // accepted step.
        CHouse3D.cHouse3D.RefulshWall(false);
        ShareMethods.shareMethods.AddLogStrMessage("drag2d point fnPressDoing end end");
        // Updates the suggested closing path from DrawRoomScript's last point.
        DrawHouseImage.current.RefreshSuggestionClosingPath(DrawRoomScript.drawRoomScript._lastPoint);
    }
    /// <summary>
    /// 拖动点中
    /// </summary>
	private void DragUpDatePoint() {
        // Stays at the origin when the mouse ray hits no collider, so the checks below then test
        // (0,0).
        Vector3 targetPos = new Vector3();

            Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                // 飞机状态时 模型的 坐标时反过来的所以需要用方法 InverseTransformPoint()
                targetPos = GlobalObject.points.transform.InverseTransformPoint(hit.point);
            }


        List<RoomPointDto> otherPoints = null;
        // Rejects the step if the target lies within 25 units of any live point returned for
        // currentPoint. Example: a point at (100,0) blocks the target (110,10), about 14.1 away.
        ShareMethods.GetDragPointObtainOtherPoint(currentPoint, out otherPoints);

        bool isOperable = false;
        foreach (RoomPointDto rDto in otherPoints) {
            if (rDto == null || rDto.DeleteStatus == 1)
                continue;
            if (Vector2.Distance(new Vector2((float)rDto.x, (float)rDto.y), new Vector2(targetPos.x, targetPos.y)) < 25f)
            {
                isOperable = true;
            }
        }


        // Keeps the object's own z so the move is only in the plan.
        Vector3 targetCoordinates = new Vector3(targetPos.x, targetPos.y, currentObj.transform.localPosition.z);
   

        // All three must pass: the angle check against neighbours, the wall-crossing check, which
        // may snap currentObj onto a wall even when it fails, and the proximity check. A rejected
        // step leaves the point in place and the next update tries again from the new mouse
        // position.
        if (LimitCurrentPointAngleByV2(new Vector2(targetPos.x, targetPos.y)) && LimitCurrentPointIntersection(true) && !isOperable) {
            
            // Taken before the move, so it holds the position before this step.
            LastTargetPos = currentObj.transform.localPosition;
       
            Vector3 moveDistanceUV3 = targetCoordinates - LastTargetPos;

    
       
            // Without user control the step stops here, after LastTargetPos was already updated.
            if (!DrawRoomScript.drawRoomScript.IsUserCntrol) {
                return;
            }

            // The magnifier sits 40 units above the point. Within 100 screen pixels of the right
            // edge it moves 80 left, within 100 of the left edge 80 right, and within 100 of the
            // top edge it drops to 40 below. Example: screen 1000 wide and mouse x 950 give 1050 >
            // 1000, so it moves left.
            DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y + 40, -200);

            if (Input.mousePosition.x + 100 > Screen.width)
            {
                DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(currentObj.transform.localPosition.x - 80, currentObj.transform.localPosition.y + 40, -200);
            }
            else if (Input.mousePosition.x - 100 < 0)
            {
                DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(currentObj.transform.localPosition.x + 80, currentObj.transform.localPosition.y + 40, -200);
            }
            else
            {
                DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y + 40, -200);
            }
            if (Input.mousePosition.y + 100 > Screen.height)
            {
                DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition.x, currentObj.transform.localPosition.y - 40, -200);
            }

            // Same viewport sizing as in DragBeingPoint; the two must change together.
            Vector3 pos = UICamera.mainCamera.WorldToScreenPoint(DrawRoomScript.drawRoomScript.magnifierObj.transform.position);
            float sharev1 = GlobalObject.houseAnchor.transform.localScale.x;
            float xx = pos.x - 63 * Screen.width / ShareMethods.iOSDefScreenWidth * sharev1;
            float yy = pos.y - 20 * Screen.width / ShareMethods.iOSDefScreenWidth * sharev1;
            float ww = 124 * Screen.width / ShareMethods.iOSDefScreenWidth * sharev1;
            float hh = 124 * Screen.height / ShareMethods.iOSDefScreenHeight * sharev1;
            DrawRoomScript.drawRoomScript.magnifyCamera.pixelRect = new Rect(xx, yy, ww, hh);

            // The move is applied only after all checks and the magnifier placement.
            currentObj.transform.localPosition = new Vector3(targetPos.x, targetPos.y, currentObj.transform.localPosition.z);


            // Lets DrawRoomScript update the walls joined to the moved point.
            DrawRoomScript.drawRoomScript.MovePoint(currentObj, false, true);


            // Both point markers follow the point and the wall marker is parked off screen.
            GlobalObject.point_choosestate.transform.localPosition = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y, -8);
            GlobalObject.pointChooseState.transform.localPosition = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y, -10f);
            GlobalObject.wall_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
        }
    }
    /// <summary>
    /// 微调点的位置
    /// </summary>
    public void MoveFineTuningPoint(string tuningType) {
        // Each recognised direction moves the point one unit on one axis and keeps its z.
        Vector3 targetPos = new Vector3();
        if (tuningType == "left") {
            targetPos = new Vector3(currentObj.transform.localPosition.x - 1, currentObj.transform.localPosition.y, currentObj.transform.localPosition.z);
        }
        if (tuningType == "right")  {
            targetPos = new Vector3(currentObj.transform.localPosition.x + 1, currentObj.transform.localPosition.y, currentObj.transform.localPosition.z);
        }
        if (tuningType == "up") {
            targetPos = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y + 1, currentObj.transform.localPosition.z);
        }
        if (tuningType == "down")  {
            targetPos = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y - 1, currentObj.transform.localPosition.z);
        }

        List<RoomPointDto> otherPoints = null;
        // Uses currentPoint from the last point press, so this needs a point press first.
        ShareMethods.GetDragPointObtainOtherPoint(currentPoint, out otherPoints);



        // Skips the point itself, compared by GUID against the object's name, and returns without
        // moving if the target lies within 25 units of any other point.
        foreach (RoomPointDto rDto in otherPoints) {
            if (rDto.gUID == currentObj.name)
                continue;
            // The Vector3 target converts to Vector2, so z plays no part in the distance.
            if (Vector2.Distance(new Vector2((float)rDto.x, (float)rDto.y), targetPos) < 25f) {
                return;
            }
        }



        // LastTargetPos is set after the move here, unlike the drag, which sets it before.
        currentObj.transform.localPosition = targetPos;
        LastTargetPos = currentObj.transform.localPosition;
        // The flags passed differ from the drag's call to MovePoint.
        DrawRoomScript.drawRoomScript.MovePoint(currentObj, true, false);
    }


    private void DragBeginWall(bool isUI) {

        // Only a press that did not come from UI closes the second iOS UI layer.
        if (!isUI) {
            //关闭IOS的UI2层
            CSencesController.Instance.fnTwoClickCloseIOSUI("2");
        }

        ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing begin");


        // Shrinks the previously chosen point's collider back to 30 by 30, after a point press
        // enlarged it to 50, and parks the point marker far away.
        if (DrawRoomScript.drawRoomScript.currentChoosePoint != null) {
            //增加当前选中的点的Collider
            BoxCollider boxCollider = DrawRoomScript.drawRoomScript.currentChoosePoint.GetComponent<BoxCollider>();
            if (boxCollider != null) {
                boxCollider.size = new Vector3(30f, 30f, -15f);
            }
            //当前选中的点的颜色 变为浅蓝色 不显示点虚线颜色框
            GlobalObject.pointChooseState.transform.localPosition = new Vector3(100000, 0, 0);
        }
        ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing begin aaaa");
        // Resets the previously chosen wall's colour as a point press does, but here each
        // component is checked for null before use.
        if (DrawRoomScript.drawRoomScript.currentChooseWall != null) {
            if (DrawRoomScript.drawRoomScript.facsimileState) {
                if (ShareMethods.currentProgramData.ProviderVersion == (int)ProviderVersion.Lanrotix && DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<UITexture>() != null) {
                    //将选中的墙 恢复为默认颜色 
                    DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.facsimileWallColor;
                }
                else if (DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<Renderer>() != null) {
                    //将选中的墙 恢复为默认颜色 
                    DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.facsimileWallColor;
                }
            }
            else {
                if (ShareMethods.currentProgramData.ProviderVersion == (int)ProviderVersion.Lanrotix && DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<UITexture>() != null) {
                    //将选中的墙 恢复为默认颜色 
                    DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.defaultWallColor;
                }
                else if (DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<Renderer>() != null) {
                    //将选中的墙 恢复为默认颜色 
                    DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
                }
            }
            // The BOX collider goes back to 30 units on y with -9 on z, and the wall marker is
            // parked whether or not the box exists.
            GameObject boxObj0 = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.currentChooseWall, "BOX");
            if (boxObj0 != null) {
                BoxCollider boxCollider = boxObj0.GetComponent<BoxCollider>();
                if (boxCollider != null) {
                    boxCollider.size = new Vector3(boxCollider.size.x, 30f, -9f);
                }
            }


            //将当前选中的墙的 选中状态 隐藏 
            GlobalObject.wallChooseState.transform.localPosition = new Vector3(100000, 0, 0);
        }
        ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing begin bbbb");

        // Marks the pressed wall green, through UITexture for one ProviderVersion value and
        // through its Renderer material for the rest.
        if (ShareMethods.currentProgramData.ProviderVersion == (int)ProviderVersion.Lanrotix && currentObj != null) {
            currentObj.GetComponent<UITexture>().color = Color.green;
        }
        else if (currentObj != null) {
            currentObj.GetComponent<Renderer>().material.color = Color.green;
        }
        if (currentObj != null) {
            // Made the chosen wall, so the next press on a point or wall restores its colour and
            // collider.
            DrawRoomScript.drawRoomScript.ChooseWallSetState(currentObj.gameObject);
            DrawRoomScript.drawRoomScript.currentChooseWall = currentObj.gameObject;
        }

        //记录挂着和墙的相对位置
        allguashiDics = new Dictionary<string, float>();

        ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing begin 111");
        DrawRoomScript.drawRoomScript.isMovePointOrWall = true;
        if (currentObj != null) {
            // MoveWallBegin runs before the products' distances are recorded.
            DrawRoomScript.drawRoomScript.MoveWallBegin(currentObj.gameObject);
        }

        // Same distance record as for a point drag, but a product whose wall lacks either end
        // point is skipped.
        foreach (RoomProductDto pDto in ShareMethods.currentProgramData.RoomProductDtoList) {
            if (pDto.DeleteStatus == 1)
                continue;
            if (pDto.wallGUID != null) {
                RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(pDto.wallGUID);
                if (wallDto != null) {
                    RoomPointDto point1 = null;
                    RoomPointDto point2 = null;
                    ShareMethods.GetWallBeginAndEndPoint(wallDto, out point1, out point2);
                    if (point1 == null || point2 == null) {
                        continue;
                    }
                    Vector2 pointV2 = new Vector2((float)point1.x, (float)point1.y);
                    string[] nameSplit = pDto.coordinate.Split("_"[0]);
                    Vector2 productV2 = new Vector2(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(nameSplit[0]), DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(nameSplit[1]));
                    allguashiDics.Add(pDto.gUID, Vector2.Distance(pointV2, productV2));
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing begin 222");

        // Static flag shared with other scripts; DragEndWall clears it.
        ShareMethods.isDragWallandPoint = true;
        if (currentObj != null) {
            //绑定移动墙面不能删除的最后操作数据
            RoomWallDto wallDot = ShareMethods.GetWallDataByGUID(currentObj.name);
            RoomPointDto point1 = null;
            RoomPointDto point2 = null;
            ShareMethods.GetWallBeginAndEndPoint(wallDot, out point1, out point2);
            // A wall move gives the undo entry every live wall, every live point and the room
            // list, rather than only the neighbours that a point drag uses.
            List<RoomWallDto> relevantWalls = new List<RoomWallDto>();//墙的跟随关系
            foreach (RoomWallDto wallDto in ShareMethods.currentProgramData.WallList) {
                if (wallDto != null && wallDto.DeleteStatus == 0) {
                    relevantWalls.Add(wallDto);
                }
            }
            List<RoomPointDto> relevantPoints = new List<RoomPointDto>(); ;//点的跟随关系
            foreach (RoomPointDto pointDto in ShareMethods.currentProgramData.PointList) {
                if (pointDto != null && pointDto.DeleteStatus == 0) {
                    relevantPoints.Add(pointDto);
                }
            }

            if (wallDot != null && point1 != null) {
                // Inserted only when the wall data and its begin point are both found.
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.MoveWall, point1, wallDot, null, null, null, null, null, relevantPoints, null, relevantWalls, null, null, null, null, null, ShareMethods.currentProgramData.RoomList, null, null, null, null, null, null);
            }

            ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing begin 333");
            Vector2 Beginpoint = new Vector2();
            Vector2 Endpoint = new Vector2();
            if (wallDot != null) {
                RoomPointDto M_Point = null;
                RoomPointDto N_Point = null;
                ShareMethods.GetWallBeginAndEndPoint(wallDot, out M_Point, out N_Point);
                // Returning here skips rotating the wall marker and UnselectedRoom.
                if (M_Point == null || N_Point == null) {
                    return;
                }

                if (M_Point != null) {
                    Beginpoint = new Vector2((float)M_Point.x, (float)M_Point.y);
                    Endpoint = new Vector2((float)N_Point.x, (float)N_Point.y);
                }

            }
            // Turns the wall marker to the wall's direction plus 90 degrees. Example: a wall at 0
            // degrees gets a marker at 90.
            float wallAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(Beginpoint, Endpoint);
            GlobalObject.wall_choosestate.transform.localEulerAngles = new Vector3(0, 0, wallAngle + 90);


            // Any chosen room is unselected once a wall is pressed.
            DrawRoomScript.drawRoomScript.UnselectedRoom();



            ShareMethods.shareMethods.AddLogStrMessage("drag2d wall  fnPressDoing begin begin");
        }
    }

    private void DragEndWall(bool isUI) {
        if (isUI) {
            // Both isUI branches set the released wall green. In facsimile state the colour then
            // becomes facsimileWallColor, so outside it the wall stays green as the chosen wall.
            if (ShareMethods.currentProgramData.ProviderVersion == (int)ProviderVersion.Lanrotix) {
                currentObj.GetComponent<UITexture>().color = Color.green;
            }
            else {
                currentObj.GetComponent<Renderer>().material.color = Color.green;
            }
        }
        else {
            if (ShareMethods.currentProgramData.ProviderVersion == (int)ProviderVersion.Lanrotix) {
                currentObj.GetComponent<UITexture>().color = Color.green;
            }
            else {
                currentObj.GetComponent<Renderer>().material.color = Color.green;
            }
        }
        if (DrawRoomScript.drawRoomScript.facsimileState) {
            if (ShareMethods.currentProgramData.ProviderVersion == (int)ProviderVersion.Lanrotix) {
                currentObj.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.facsimileWallColor;
            }
            else {
                currentObj.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.facsimileWallColor;
            }
        }
            ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing end");
        // Cleared first, before the follow-mouse helpers are removed and the line target is reset
        // to the origin.
        DrawRoomScript.drawRoomScript.isMovePointOrWall = false;

        ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing end  000000");
        DrawRoomScript.drawRoomScript.RemoveFollowMouseGObjAndLine();
        //重新设置LineTarget的位置
        GlobalObject.lineTarget.transform.localPosition = new Vector3(0f, 0f, 0f);
        ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing end  111111");
        // MoveWallEnd runs only when an update or a fine-tune set isDrag during this press.
        if (isDrag) {
            DrawRoomScript.drawRoomScript.MoveWallEnd(currentObj.gameObject);
        }


        ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing end 333333333");
        // Same product re-placement as DragEndPoint, driven by the distances recorded in
        // DragBeginWall.
        if (allguashiDics != null && allguashiDics.Count > 0 && ShareMethods.currentProgramData.RoomProductDtoList != null && ShareMethods.currentProgramData.RoomProductDtoList.Count > 0) {
            foreach (RoomProductDto pDto in ShareMethods.currentProgramData.RoomProductDtoList) {
                if (pDto == null || pDto.DeleteStatus == 1)
                    continue;
                if (allguashiDics.ContainsKey(pDto.gUID)) {
                    Vector2 endPoint = ShareMethods.GetDisStartPointLocation(pDto.wallGUID, allguashiDics[pDto.gUID]);

                    Products proSigel = CSencesController.Instance.fnGetProducts(pDto.productID);
                    if (proSigel != null) {
                        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(pDto.wallGUID);
                        RoomDto room1 = null;
                        RoomDto room2 = null;

                        //找出挂件下边的房间
                        ShareMethods.Get2DWallMeshInRoom(wallDto, out room1, out room2);

                        RoomPointDto point1 = null;
                        RoomPointDto point2 = null;
                        ShareMethods.GetWallBeginAndEndPoint(wallDto, out point1, out point2);
                        Vector2[] result = DrawRoomScript.drawRoomScript.shareMathD.getp(
                        new Vector2((float)point1.x, (float)point1.y),
                        new Vector2((float)point2.x, (float)point2.y), (float)wallDto.thickness);
                        //挂上贴图之前纠正位置（2015-3-13  新增）
                        if (room1 != null && room1.gUID == pDto.RoomDtoGuid) {
                            //获取垂线结果；//double
                            endPoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(endPoint, result[2], result[3]);
                            pDto.coordinate = endPoint.x.ToString() + "_" + endPoint.y.ToString();
                        }
                        else if (room2 != null && room2.gUID == pDto.RoomDtoGuid) {
                            //获取垂线结果；//double
                            endPoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(endPoint, result[0], result[1]);
                            pDto.coordinate = endPoint.x.ToString() + "_" + endPoint.y.ToString();
                        }

                        pDto.angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2((float)point1.x, (float)point1.y), new Vector2((float)point2.x, (float)point2.y));
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing end 44444444");

        // Released after products are re-placed.
        ShareMethods.isDragWallandPoint = false;
        //隐藏颜色框

        GlobalObject.wall_choosestate.transform.localPosition = new Vector3(10000f, 10000f, 10000f);

        // 避免鼠标左键移动时 发生了OnDrop事件 执行下面的代码 导致 错误
        if (isDrag) {
            CHouse3D.cHouse3D.RefulshWall(false);
            DrawRoomScript.drawRoomScript.DeleteOverlapWall(currentObj.gameObject);
        }
        // Reset so the next wall press starts from a fresh state.
        isDrag = false;

        ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing end end");

    }
    /// <summary>
    /// 拖动墙面
    /// </summary>
    private void DragUpDateWall() {
        // While Unity is paused, updates do nothing and isDrag is not set.
        if (ShareMethods.shareMethods.isPauseUnity) {
            return;
        }
        // While a room is being drawn the wall does not move, and since isDrag stays false, the
        // release skips MoveWallEnd too.
        if (DrawRoomScript.drawRoomScript.isDrawRoom || DrawRoomScript.drawRoomScript.isDrawRectRoom) {
            //画墙状态下不允许拖动墙面
            return;
        }
        // Set before any check, so even a step that the angle limits reject counts as a drag at
        // release.
        isDrag = true;
        Vector3 targetPos = new Vector3();

        // followMouseGObj takes the world hit point; with no hit, targetPos stays at the origin.
        Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            targetPos = GlobalObject.lines.transform.InverseTransformPoint(hit.point);
            DrawRoomScript.drawRoomScript.followMouseGObj.transform.position = hit.point;
        }

        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(currentObj.name);
        //1、得到墙面的角度

        int wallAngle = Mathf.Abs((int)ShareMethods.GetWallAngle(null, currentObj.name));
        //根据角度判断 水平的墙 还是 竖直的墙
        float xx = 0;
        float yy = 0;
        if ((wallAngle < 45) || (wallAngle < 225 && wallAngle > 135) || wallAngle > 315) {
            //水平的墙 改变Y轴
            yy = targetPos.y - currentWallVs.y;
        }
        else {
            //垂直的墙 改变X轴
            xx = targetPos.x - currentWallVs.x;
        }

        // One component is always zero. Example: horizontal wall, currentWallVs.y 100 and target y
        // 130 give (0,30,0).
        Vector3 moveDistanceV3 = new Vector3(xx, yy, 0f);

        RoomPointDto point1 = null;
        RoomPointDto point2 = null;
        ShareMethods.GetWallBeginAndEndPoint(wallDto, out point1, out point2);

        // Both end points must pass the angle check, each against the mouse position.
        if (LimitCurrentPointAngle(point1, true) && LimitCurrentPointAngle(point2, true)) {

            // Without user control the wall stays put, and currentWallVs is not advanced.
            if (!DrawRoomScript.drawRoomScript.IsUserCntrol) {
                return;
            }




            // The reference advances by the applied delta, so the next delta is measured from the
            // wall's new place.
            if ((wallAngle < 45) || (wallAngle < 225 && wallAngle > 135) || wallAngle > 315) {
                currentWallVs = new Vector3(currentWallVs.x, currentWallVs.y + yy, currentWallVs.z);
            }
            else {
                currentWallVs = new Vector3(currentWallVs.x + xx, currentWallVs.y, currentWallVs.z);
            }

            // The wall object holds the target only for the MoveWall_New call, then goes back to
            // (0,0,-8); its position carries no lasting meaning between steps.
            currentObj.transform.localPosition = targetPos;
            DrawRoomScript.drawRoomScript.MoveWall_New(currentObj.gameObject, moveDistanceV3);

            currentObj.transform.localPosition = new Vector3(0f, 0f, -8f);
        }
    }

    /// <summary>
    /// 微调墙的位置
    /// </summary>
    public void MoveFineTuningWall(string tuningType) {
        // Needs an active press; after OnDragEnd cleared currentObj this returns at once.
        if (currentObj == null) {
            return;
        }
        if (!DrawRoomScript.drawRoomScript.IsUserCntrol){
            return;
        }
        string wallGuid = currentObj.name;
        // Uses the same split as the drag. Only left and right move a vertical wall, and only up
        // and down move a horizontal one. Any other key gives a step of zero.
        int wallAngle = Mathf.Abs((int)ShareMethods.GetWallAngle(null, wallGuid));
        // true means the wall counts as vertical.
        bool isHorVorWall = false;
        if ((wallAngle < 45) || (wallAngle < 225 && wallAngle > 135) || wallAngle > 315) {
            isHorVorWall = false;//水平方向
        }
        else {
            isHorVorWall = true;//垂直方向
        }
        // Set so that the release runs MoveWallEnd, the 3D refresh and the overlap removal.
        isDrag = true;
        // currentWallVs is not advanced here, so every nudge starts from the same base and its
        // delta is always one unit or zero.
        LastTargetPos = currentWallVs;

        Vector3 targetPos = LastTargetPos;
        if (tuningType == "left" && isHorVorWall) {
            targetPos = new Vector3(LastTargetPos.x - 1, LastTargetPos.y, LastTargetPos.z);
        }
        if (tuningType == "right" && isHorVorWall) {
            targetPos = new Vector3(LastTargetPos.x + 1, LastTargetPos.y, LastTargetPos.z);
        }
        if (tuningType == "up" && !isHorVorWall) {
            targetPos = new Vector3(LastTargetPos.x, LastTargetPos.y + 1, LastTargetPos.z);
        }
        if (tuningType == "down" && !isHorVorWall) {
            targetPos = new Vector3(LastTargetPos.x, LastTargetPos.y - 1, LastTargetPos.z);
        }



        // Stored for LimitCurrentPointAngle when it is called with isDrags false.
        CurTargetPos = targetPos;





        Vector3 moveDistanceUV3 = CurTargetPos - LastTargetPos;

        RoomWallDto offCuttingPlaneWallDto = ShareMethods.GetWallDataByGUID(wallGuid);

        RoomPointDto beginPoint = null;
        RoomPointDto endPoint = null;
        ShareMethods.GetWallBeginAndEndPoint(offCuttingPlaneWallDto, out beginPoint, out endPoint);
        // A wall missing either end point is not nudged.
        if (beginPoint == null || endPoint == null) {
            return;
        }

        // The wall's end points shifted by the delta. Example: ends (0,0) and (100,0) nudged up
        // give (0,1) and (100,1), and followMouseGObj goes to GetCenterPoint of those.
        float astartX = (float)beginPoint.x + moveDistanceUV3.x;
        float astartY = (float)beginPoint.y + moveDistanceUV3.y;
        float aendX = (float)endPoint.x + moveDistanceUV3.x;
        float aendY = (float)endPoint.y + moveDistanceUV3.y;
        DrawRoomScript.drawRoomScript.followMouseGObj.transform.localPosition =
            DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(new Vector2(astartX, astartY), new Vector2(aendX, aendY));


        // Unlike the drag, no angle limits are checked before a nudge, and afterwards the wall
        // object is parked at (0,0,-8) as the drag does.
        DrawRoomScript.drawRoomScript.MoveWall_New(currentObj, moveDistanceUV3);
        if (currentObj != null) {
            currentObj.transform.localPosition = new Vector3(0, 0, -8);
        }
    }

    /// <summary>
    /// Returns true, meaning the step is allowed, when there is no current object, no point data,
    /// fewer than two other points, or a null first other point. Otherwise it measures
    /// shareMathD.Angle at the candidate position between the first other point and each later one,
    /// and rejects when any absolute value is below twolineAngle.
    /// </summary>
    private bool LimitCurrentPointAngleByV2(Vector2 centerV2) {
        bool result = true;

        if (currentObj == null)
        {
            return result;
        }
        RoomPointDto rDto = ShareMethods.GetPointDataByGUID(currentObj.name);
        if (rDto == null)
        {
            return result;
        }
        List<RoomPointDto> otherPoints = new List<RoomPointDto>();
        ShareMethods.GetDragPointObtainOtherPoint(rDto, out otherPoints);


        if (otherPoints.Count >= 2) {
            RoomPointDto p1=otherPoints[0];
            if (p1==null)
            {
                return result;
            }
            Vector2 p1v2 = new Vector2((float)p1.x,(float)p1.y);
                for (int i = 1; i < otherPoints.Count; i++) {
                    RoomPointDto p2 = otherPoints[i];
                    // Later entries that are null or the dragged point itself are skipped.
                    if (p2 == null || p2.gUID == currentObj.name) {
                        continue;
                    }
                    Vector2 p2v2 = new Vector2((float)p2.x, (float)p2.y);
                float angle = DrawRoomScript.drawRoomScript.shareMathD.Angle(centerV2, p1v2, p2v2);
                    if (Mathf.Abs(angle) < DrawRoomScript.drawRoomScript.shareMathD.twolineAngle) {
                        // The first angle that is too small decides; later pairs are not checked.
                        result = false;
                        break;

                    }
                }
            
        }
        return result;
    }

    /// <summary>
    /// 判断当前点所在的两墙面夹角是否大于0； isDrag 是否是拖动 如果是拖动true 否则表示插入点功能的其余点是否显示
    /// </summary>
    bool LimitCurrentPointAngle(RoomPointDto currentPoint, bool isDrags) {
        // For each live other point, finds every live wall that begins or ends there and that
        // wall's two live ends other than currentPoint. It then rejects when Angle(that point, the
        // far end, target) is below twolineAngle. The parameter shadows the field, so during a
        // wall drag the check centres on the end passed in.
        List<RoomPointDto> otherPoints = new List<RoomPointDto>();
        ShareMethods.GetDragPointObtainOtherPoint(currentPoint, out otherPoints);
        //isDrags 拖动的时候需要切换坐标转换

        Vector3 targetPos = new Vector3();

        // When dragging, the target is the mouse ray hit in points-local space, or the origin with
        // no hit; otherwise it is the last fine-tune target.
        if (isDrags) {


            Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                // 飞机状态时 模型的 坐标时反过来的所以需要用方法 InverseTransformPoint()
                targetPos = GlobalObject.points.transform.InverseTransformPoint(hit.point);
            }

        }
        else {
            targetPos = CurTargetPos;
        }


        foreach (RoomPointDto tPoint in otherPoints) {
            if (tPoint == null || tPoint.DeleteStatus == 1)
                continue;
            foreach (RoomWallDto os in ShareMethods.currentProgramData.WallList) {
                if (os == null || os.DeleteStatus == 1)
                    continue;
                // Begin case: point2 is the wall's begin point and point1 its end, so the first
                // Angle argument is the point being checked.
                if (tPoint.gUID == os.BeginPointGUID) {
                    RoomPointDto point1 = null;
                    RoomPointDto point2 = null;
                    foreach (RoomPointDto p1 in ShareMethods.currentProgramData.PointList) {
                        if (p1 == null || p1.DeleteStatus == 1)
                            continue;
                        if (p1.gUID == os.BeginPointGUID && p1.gUID != currentPoint.gUID) {
                            point2 = p1;
                        }
                        if (p1.gUID == os.EndPointGUID && p1.gUID != currentPoint.gUID) {
                            point1 = p1;
                        }
                    }
                    if (point1 != null && point2 != null) {
                        float orientations = DrawRoomScript.drawRoomScript.shareMathD.Angle
                            (new Vector2((float)point2.x, (float)point2.y),
                            new Vector2((float)point1.x, (float)point1.y),
                            new Vector2(targetPos.x, targetPos.y));
                        // The signed value is compared directly here; LimitCurrentPointAngleByV2
                        // compares the absolute value instead.
                        if (orientations < DrawRoomScript.drawRoomScript.shareMathD.twolineAngle) {
                            return false;
                        }
                    }
                }
                // End case, mirrored: point2 is the wall's end point and point1 its begin, keeping
                // the same argument order.
                if (tPoint.gUID == os.EndPointGUID) {
                    RoomPointDto point1 = null;
                    RoomPointDto point2 = null;
                    foreach (RoomPointDto p1 in ShareMethods.currentProgramData.PointList) {
                        if (p1 == null || p1.DeleteStatus == 1)
                            continue;
                        if (p1.gUID == os.EndPointGUID && p1.gUID != currentPoint.gUID) {
                            point2 = p1;
                        }
                        if (p1.gUID == os.BeginPointGUID && p1.gUID != currentPoint.gUID) {
                            point1 = p1;
                        }
                    }
                    if (point1 != null && point2 != null) {
                        float orientations = DrawRoomScript.drawRoomScript.shareMathD.Angle
                            (new Vector2((float)point2.x, (float)point2.y),
                            new Vector2((float)point1.x, (float)point1.y),
                            new Vector2(targetPos.x, targetPos.y));
                        if (orientations < DrawRoomScript.drawRoomScript.shareMathD.twolineAngle) {
                            return false;
                        }
                    }
                }

            }
        }


        // Reached when no wall met at the other points gives a small enough angle.
        return true;
    }

    /// <summary>
    /// Returns false when the segment from a live other point to the target crosses a live wall
    /// that does not end at that point. The target is the mouse hit in points-local space when
    /// isDrags, else LastTargetPos. Other points come from the currentPoint field, so this relies
    /// on the last point press.
    /// </summary>
    bool LimitCurrentPointIntersection(bool isDrags) {
        Vector3 targetPos = new Vector3();
        if (isDrags) {




            Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                // 飞机状态时 模型的 坐标时反过来的所以需要用方法 InverseTransformPoint()
                targetPos = GlobalObject.points.transform.InverseTransformPoint(hit.point);
            }
        }
        else
        {
            targetPos = LastTargetPos;
        }

        List<RoomPointDto> otherPoints = new List<RoomPointDto>();
        ShareMethods.GetDragPointObtainOtherPoint(currentPoint, out otherPoints);
        foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList) {
            if (wall == null || wall.DeleteStatus == 1)
                continue;
            RoomPointDto point1 = null;
            RoomPointDto point2 = null;
            ShareMethods.GetWallBeginAndEndPoint(wall, out point1, out point2);
            if (point1 == null || point2 == null) {
                continue;
            }
            bool newFlag = false;//true:表示处于延长线上
            // Projects the current object position, not the target, onto each wall's line.
            Vector2 verticalPoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(
                new Vector2((float)point1.x, (float)point1.y)
                , new Vector2((float)point2.x, (float)point2.y)
                , new Vector2(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y), out newFlag);
            foreach (RoomPointDto pDto in otherPoints) {
                if (pDto == null || pDto.DeleteStatus == 1)
                    continue;
                // A wall that ends at the other point is skipped, since its own walls always meet
                // there.
                if (point1.gUID == pDto.gUID || point2.gUID == pDto.gUID)
                    continue;
                // The crossing test runs only when the current position is over 1 unit from the
                // projection on x or y. Example: position (50,10) and projection (50,0) differ by
                // 10 on y, so it runs; with a projection at (50,0.5) it is skipped.
                if (Mathf.Abs(verticalPoint.x - currentObj.transform.localPosition.x) > 1 || Mathf.Abs(verticalPoint.y - currentObj.transform.localPosition.y) > 1) {
                    if (DrawRoomScript.drawRoomScript.shareMathD.CheckLineIntersection(new Vector2((float)point1.x, (float)point1.y),
                        new Vector2((float)point2.x, (float)point2.y),
                        new Vector2((float)pDto.x, (float)pDto.y),
                        new Vector2(targetPos.x, targetPos.y))) {
                        // With exactly one other point and the target within twice twolineAngle of
                        // the projection, the point snaps onto the projection before the step is
                        // rejected; twolineAngle serves as a distance here.
                        if (otherPoints.Count == 1 && DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(verticalPoint, targetPos) < DrawRoomScript.drawRoomScript.shareMathD.twolineAngle * 2) {
                            currentObj.transform.localPosition = new Vector3(verticalPoint.x, verticalPoint.y, currentObj.transform.localPosition.z);
                        }
                        return false;
                    }
                }
            }
        }
        // No wall was crossed, so the step may go ahead.
        return true;
    }
}

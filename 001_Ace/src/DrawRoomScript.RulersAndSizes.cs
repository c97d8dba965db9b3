/*
 * Handles the dimension side of the 2D floor plan: it reports a just-drawn rectangular room's size
 * to the host app as JSON, applies sizes sent back by resizing the room or a single wall, and
 * keeps wall rulers, wall area labels, furniture size labels and two-part rulers in step with the
 * plan data. Room, wall and point data come from ShareMethods by GUID, and each geometry edit
 * writes new coordinates into the point DTOs, moves the matching point objects, then asks
 * DrawHouseImage to rebuild walls. The IsLengthShow and IsAreaShow flags decide what rulers show;
 * the Show/Hide methods set a flag first and then rerun ShowRulers and ReloadWallMarkingLine,
 * which both read those flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrareNia;
using LitJson;
using UnityEngine;

public partial class DrawRoomScript : MonoBehaviour {
    public enum WallMarkingLine {
        ExteriorWall = 0,
        InteriorWall = 1,
        CenterWall = 2
    }

    private static int curJsonNum = 1;

    /// <summary>
    /// Runs after a rectangle room drawing ends: it needs exactly four corner points, measures the
    /// walls on corners 0→1 and 1→2, and sends width, height and room height to the host as an
    /// EndDrawRectRoom JSON message. A missing wall DTO or wall object sends null instead; no
    /// message is sent when no room is currently clicked or its data is not found.
    /// </summary>
    public void EndDrawRectRoomMessage() {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("EndDrawRectRoomMessage start");
        EndRectDrawRoom();
        // Any count other than four means the rectangle did not finish, and the method leaves
        // without notifying the host.
        if (drawRoomFourPointList.Count != 4) return;
        RoomWallDto firstWallDto = null;
        ShareMethods.GetWallBeginAndEndPointByWall(out firstWallDto, drawRoomFourPointList[0],
                                                   drawRoomFourPointList[1]);
        RoomWallDto secondWallDto = null;
        ShareMethods.GetWallBeginAndEndPointByWall(out secondWallDto, drawRoomFourPointList[1],
                                                   drawRoomFourPointList[2]);
        var firstWallObj = ShareMethods.GetWallGObj(firstWallDto);
        var secondWallObj = ShareMethods.GetWallGObj(secondWallDto);
        if (firstWallDto == null || secondWallDto == null || firstWallObj == null || secondWallObj == null) {
            CSencesController.Instance.fnUserDrawRectRoomEnd(null);
            return;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("EndDrawRectRoomMessage 1");
        var pointList = new List<Vector2>();
        // GetWallLength is given the wall mesh's vertices flattened to 2D together with the wall's
        // begin and end points.
        var ary = firstWallObj.GetComponent<MeshFilter>().mesh.vertices;
        foreach (var v in ary) pointList.Add(new Vector2(v.x, v.y));
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("EndDrawRectRoomMessage 2");
        RoomPointDto firstWallBeginPoint = null, firstWallEndPoint = null;
        ShareMethods.GetWallBeginAndEndPoint(firstWallDto, out firstWallBeginPoint, out firstWallEndPoint);
        if (ShareMethods.currentClickRoomGUID != string.Empty) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("EndDrawRectRoomMessage 3");
            // The size is only reported for the room currently clicked; if its data cannot be
            // found the method ends without sending anything.
            var myRoomData = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            if (myRoomData != null) {
                var widthNum = DrawHouseImage.current.GetWallLength(pointList, firstWallBeginPoint,
                                                                    firstWallEndPoint, true); // 取得墙壁长度
                pointList.Clear();
                ary = secondWallObj.GetComponent<MeshFilter>().mesh.vertices;
                foreach (var v in ary) pointList.Add(new Vector2(v.x, v.y));
                // The first wall's point variables are reused here to hold the second wall's begin
                // and end.
                ShareMethods.GetWallBeginAndEndPoint(secondWallDto, out firstWallBeginPoint, out firstWallEndPoint);
                var lengthNum = DrawHouseImage.current.GetWallLength(pointList, firstWallBeginPoint,
                                                                     firstWallEndPoint, true); // 取得墙壁长度
                // The (int) cast applies to the raw length before it is multiplied by
                // furnitureScale, so a length of 300.7 becomes 300 and is then scaled; room height
                // is scaled by both exceptNum and furnitureScale.
                var js = new ChangeType {
                    methodType = "EndDrawRectRoom",
                    paramsAry = {
                        width = (int) widthNum * ShareMethods.furnitureScale,
                        height = (int) lengthNum * ShareMethods.furnitureScale,
                        RoomHeight =
                            ShareMethods.returnRoomHeight(myRoomData) * ShareMethods.exceptNum *
                            ShareMethods.furnitureScale
                    }
                };

                var jsonvalue = JsonMapper.ToJson(js);
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("EndDrawRectRoomMessage jsonvalue = " + jsonvalue);
                CSencesController.Instance.fnUserDrawRectRoomEnd(jsonvalue);
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("EndDrawRectRoomMessage end");
    }

    //修改新绘制矩形房间的长宽高	
    public void SetRoomLocation(string jsonvalue) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetRoomLocation start");
        // The room is the one recorded as last drawn in DrawHouseImage, not the clicked room;
        // without it nothing changes.
        var roomDto = ShareMethods.GetRoomDtoDataByGUID(DrawHouseImage.current._lastRoomGuid);
        if (roomDto == null) return;
        var js = new ChangeType();
        js = JsonMapper.ToObject<ChangeType>(jsonvalue); //需要修改  /10 值
        var pointList = new List<RoomPointDto>();
        // -10000 marks a bound as not yet set. The loop stores the smallest x in maxX and the
        // largest in minX (likewise for y), so minX - maxX below is the room's positive span.
        float maxX = -10000, minX = -10000, maxY = -10000, minY = -10000;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetRoomLocation 1");
        foreach (var pointGuId in roomDto.PointGUIDList) {
            var pointDto = ShareMethods.GetPointDataByGUID(pointGuId);
            pointList.Add(pointDto);
            if (maxX == -10000 || maxX > pointDto.x) maxX = (float) pointDto.x;
            if (minX == -10000 || minX < pointDto.x) minX = (float) pointDto.x;
            if (maxY == -10000 || maxY > pointDto.y) maxY = (float) pointDto.y;
            if (minY == -10000 || minY < pointDto.y) minY = (float) pointDto.y;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetRoomLocation 2");
        var middleVector2 = new Vector2((maxX + minX) / 2, (maxY + minY) / 2);
        // Half the growth goes to each side: with x from 0 to 300 and a width of 4000, (4000/10 -
        // 300)/2 = 50, so points right of the middle 150 move to 350 and the others to -50, giving
        // a 400 span. A requested size smaller than the span gives a negative shift and shrinks
        // the room the same way.
        var moveLeftX = (float) (js.paramsAry.width / 10.0 - (minX - maxX)) / 2; //需要移动的左边宽度
        var moveLeftY = (float) (js.paramsAry.height / 10.0 - (minY - maxY)) / 2; //需要移动的左边高度
        if (pointList != null && pointList.Count > 0)
            foreach (var tempPoint in pointList) {
                // Deleted points still count toward the bounds above but are not moved.
                if (tempPoint.DeleteStatus == 1) continue;
                if (tempPoint.x > middleVector2.x)
                    tempPoint.x = tempPoint.x + moveLeftX;
                else
                    tempPoint.x = tempPoint.x - moveLeftX;
                if (tempPoint.y > middleVector2.y)
                    tempPoint.y = tempPoint.y + moveLeftY;
                else
                    tempPoint.y = tempPoint.y - moveLeftY;
                var pointGObj = ShareMethods.GetPointGObj(tempPoint);
                // Point objects are placed at z -15, the same depth used for every point move in
                // this file.
                pointGObj.transform.localPosition = new Vector3((float) tempPoint.x, (float) tempPoint.y, -15f);
            }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetRoomLocation 3");
        var myWallList = new List<RoomWallDto>();
        // Only this room's walls are collected, so the rebuild below leaves other rooms' walls as
        // they are.
        for (var tempi = 0; tempi < roomDto.WallGUIDList.Count; tempi++) {
            var wallData = ShareMethods.GetWallDataByGUID(roomDto.WallGUIDList[tempi]);
            if (wallData != null) myWallList.Add(wallData);
        }

        DrawHouseImage.current.ReloadAllWall(true, true, myWallList); //重绘墙壁

        // A RoomHeight of 0 or less skips the height change entirely.
        if (js.paramsAry.RoomHeight > 0) SetAllRoomHeight((float) js.paramsAry.RoomHeight);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetRoomLocation end");
    }

    /// <summary>
    /// Sets the selected wall (ontapGObj) to a new length given in host units. With ProviderVersion
    /// 2 the work goes to AccurateDrawShareMathods as a coroutine; otherwise one end of
    /// currentWallObj moves along the wall, and other points on that side shift by the same offset
    /// so attached walls follow, after which all walls are rebuilt.
    /// </summary>
    public void SetWallLocation(GameObject currentWallObj, double length) {
        if (ontapGObj == null) {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请先选择墙壁", 0);
            return;
        }

        ShareMethods.shareMethods.AddLogStrMessage("SetWallLocation start");
        if (ShareMethods.currentProgramData.ProviderVersion == 2) {
            ShareMethods.shareMethods.AddLogStrMessage("SetWallLocation 1");
            var gaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(ontapGObj.name); //当前墙壁
            if (gaiaWall == null) {
                ShareMethods.shareMethods.AddLogStrMessage("SetWallLocation 2");
                return;
            }

            // The length is truncated to int before the coroutine starts.
            StartCoroutine(AccurateDrawShareMathods.current.setTheLengthOfTheWall((int) length, ontapGObj, true));
        }
        else {
            // Zero or negative lengths are refused with a toast before any data changes.
            if (length <= 0) {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("墙壁长度不能为0", 0);
                return;
            }

            if (currentWallObj != null) {
                ShareMethods.shareMethods.AddLogStrMessage("SetWallLocation 3");
                // The display length is recorded against the selected wall's name, while the
                // geometry below is read from currentWallObj.
                ShareMethods.setWallDisplayLength(ontapGObj.name, (int) length);
                var addWallData = ShareMethods.GetWallDataByGUID(currentWallObj.name); //当前墙壁
                RoomPointDto bPointDto = null; //当前墙壁初始点
                RoomPointDto ePointDto = null; //当前墙壁终点
                if (addWallData != null)
                    ShareMethods.GetWallBeginAndEndPoint(addWallData, out bPointDto, out ePointDto);
                // Without both end points nothing is moved, although the display length above has
                // already been recorded.
                if (bPointDto == null || ePointDto == null) return;
                var bpVector = new Vector2((float) bPointDto.x, (float) bPointDto.y);
                var epVector = new Vector2((float) ePointDto.x, (float) ePointDto.y);
                // Current length minus the requested length in scene units (host length divided by
                // furnitureScale); a positive value means the wall is being shortened, which turns
                // on the collision check below.
                var distance = Vector2.Distance(bpVector, epVector) - (float) length / ShareMethods.furnitureScale;
                bool isbpX = true;
                // The begin point stays fixed unless it lies more than 3 units to the right of the
                // end point, in which case the end stays fixed instead. Either way the moving end
                // is never more than 3 units left of the fixed one, which the point shift below
                // relies on.
                if (bPointDto.x > ePointDto.x && Mathf.Abs((float) bPointDto.x - (float) ePointDto.x) > 3) isbpX = false;
                ShareMethods.shareMethods.AddLogStrMessage("SetWallLocation 4");
                Vector2 temppoint;
                temppoint = new Vector2();
                Vector2 tempCenter;
                tempCenter = new Vector2();
                float moveLeftOrRightX = 0; //需要左右移动的横坐标
                float moveLeftOrRightY = 0; //需要左右移动的纵坐标
                if (isbpX) {
                    // New position for the moving end, got from the helper with the fixed end
                    // passed first and the requested length in scene units; moveLeftOrRightX/Y is
                    // the offset from the moving end's current position to it, and tempCenter is
                    // the fixed end.
                    temppoint = shareMathD.GetPointByMarginSegmentBeginPointTo2D(bpVector, epVector,
                                                                                 (float) length /
                                                                                 ShareMethods.furnitureScale);
                    moveLeftOrRightX = temppoint.x - epVector.x;
                    moveLeftOrRightY = temppoint.y - epVector.y;
                    tempCenter = bpVector;
                }
                else {
                    temppoint = shareMathD.GetPointByMarginSegmentBeginPointTo2D(epVector, bpVector,
                                                                                 (float) length /
                                                                                 ShareMethods.furnitureScale);
                    moveLeftOrRightX = temppoint.x - bpVector.x;
                    moveLeftOrRightY = temppoint.y - bpVector.y;
                    tempCenter = epVector;
                }

                // Example: a wall from (0,0) to (300,0) set to 250 scene units gives distance 50;
                // if the helper returns (250,0) the offset is (-50,0), and any other wall whose x
                // range strictly straddles x 0 but is less than 50 wide ends the method before any
                // point moves.
                if (distance > 0) {
                    ShareMethods.shareMethods.AddLogStrMessage("SetWallLocation 5");
                    // Every wall in the plan is checked, not just those in the wall's own room.
                    foreach (var tempWall in ShareMethods.currentProgramData.WallList) {
                        if (tempWall == null || tempWall.DeleteStatus == 1) continue;
                        RoomPointDto btempPointDto = null;
                        RoomPointDto etempPointDto = null;
                        ShareMethods.GetWallBeginAndEndPoint(tempWall, out btempPointDto, out etempPointDto);
                        if (btempPointDto == null || etempPointDto == null) continue;
                        var onPointTGUIDX = Mathf.Abs((float) btempPointDto.x - (float) etempPointDto.x);
                        var onPointTGUIDY = Mathf.Abs((float) btempPointDto.y - (float) etempPointDto.y);

                        // A wall is tested on an axis only when it spans more than 1 unit on that
                        // axis, so a near-vertical wall is never tested on x.
                        if (onPointTGUIDX > 1) {
                            var isInside = false;
                            if ((btempPointDto.x > tempCenter.x && tempCenter.x > etempPointDto.x) ||
                                (btempPointDto.x < tempCenter.x && tempCenter.x < etempPointDto.x))
                                isInside = true;
                            if (isInside && onPointTGUIDX < Mathf.Abs(moveLeftOrRightX)) return;
                        }

                        if (onPointTGUIDY > 1) {
                            var isInside = false;
                            if ((btempPointDto.y > tempCenter.y && tempCenter.y > etempPointDto.y) ||
                                (btempPointDto.y < tempCenter.y && tempCenter.y < etempPointDto.y))
                                isInside = true;
                            if (isInside && onPointTGUIDY < Mathf.Abs(moveLeftOrRightY)) return;
                        }
                    }
                }

                //修改方式，先移动左右都移动

                if (isbpX) {
                    // The moving end takes its new position first, and its point object follows
                    // when one exists.
                    ePointDto.x = temppoint.x;
                    ePointDto.y = temppoint.y;
                    var pEndObj = ShareMethods.GetPointGObj(ePointDto);
                    if (pEndObj != null)
                        pEndObj.transform.localPosition = new Vector3((float) ePointDto.x, (float) ePointDto.y, -15f);
                }
                else {
                    bPointDto.x = temppoint.x;
                    bPointDto.y = temppoint.y;
                    var pEndObj = ShareMethods.GetPointGObj(bPointDto);
                    if (pEndObj != null)
                        pEndObj.transform.localPosition = new Vector3((float) bPointDto.x, (float) bPointDto.y, -15f);
                }

                // True when the moving end lies below the fixed end; then points below the fixed
                // end shift by the y offset, otherwise points above it do. In both branches points
                // more than 3 units right of the fixed end shift by the x offset, and the wall's
                // own two points are skipped because they are already placed.
                if (bPointDto.y > ePointDto.y && isbpX || bPointDto.y < ePointDto.y && !isbpX) {
                    foreach (var tempPoint in ShareMethods.currentProgramData.PointList) {
                        if (tempPoint == null || tempPoint.DeleteStatus == 1) continue;
                        if (tempPoint.gUID == bPointDto.gUID || tempPoint.gUID == ePointDto.gUID) continue;
                        if (tempPoint.x > tempCenter.x && Mathf.Abs((float) tempPoint.x - tempCenter.x) > 3)
                            tempPoint.x = tempPoint.x + moveLeftOrRightX;
                        if (tempPoint.y < tempCenter.y && Mathf.Abs((float) tempPoint.y - tempCenter.y) > 3)
                            tempPoint.y = tempPoint.y + moveLeftOrRightY;
                        var pointObj = ShareMethods.GetPointGObj(tempPoint);
                        if (pointObj != null)
                            pointObj.transform.localPosition = new Vector3((float) tempPoint.x, (float) tempPoint.y,
                                                                           -15f);
                    }
                }
                else {
                    foreach (var tempPoint in ShareMethods.currentProgramData.PointList) {
                        if (tempPoint == null || tempPoint.DeleteStatus == 1) continue;
                        if (tempPoint.gUID == bPointDto.gUID || tempPoint.gUID == ePointDto.gUID) continue;
                        if (tempPoint.x > tempCenter.x && Mathf.Abs((float) tempPoint.x - tempCenter.x) > 3)
                            tempPoint.x = tempPoint.x + moveLeftOrRightX;
                        if (tempPoint.y > tempCenter.y && Mathf.Abs((float) tempPoint.y - tempCenter.y) > 3)
                            tempPoint.y = tempPoint.y + moveLeftOrRightY;
                        var pointObj = ShareMethods.GetPointGObj(tempPoint);
                        if (pointObj != null)
                            pointObj.transform.localPosition = new Vector3((float) tempPoint.x, (float) tempPoint.y,
                                                                           -15f);
                    }
                }

                // ChooseWallSetState runs on currentWallObj, then every wall in the plan is
                // rebuilt, because the shift above can move points of any wall.
                ChooseWallSetState(currentWallObj);
                DrawHouseImage.current.ReloadAllWall(true, true,
                                                     ShareMethods.currentProgramData.WallList); //重绘墙壁
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("SetWallLocation end");
    }

    /// <summary>
    /// Turns each room wall's Sprite_B ruler on when either length or area display is on, and off
    /// when both are off; walls without data or object are skipped.
    /// </summary>
    public void ShowRulers() {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ShowRulers start");
        foreach (var tempRoom in ShareMethods.currentProgramData.RoomList)
            foreach (var tempWall in tempRoom.WallGUIDList) {
                var wallData = ShareMethods.GetWallDataByGUID(tempWall);
                if (wallData != null) {
                    var temWall = ShareMethods.GetWallGObj(wallData);
                    if (temWall != null) {
                        var Rulers_B = temWall.transform.Find("Sprite_B").gameObject;
                        if (IsAreaShow || IsLengthShow)
                            Rulers_B.SetActive(true);
                        else
                            Rulers_B.SetActive(false);
                    }
                }
            }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ShowRulers end");
    }

    //重新赋值墙壁分割线
    public void ReloadWallMarkingLine() {
        ShareMethods.shareMethods.AddLogStrMessage("ReloadWallMarkingLine");
        foreach (var room in ShareMethods.currentProgramData.RoomList) {
            if (room == null || room.PointGUIDList.Count <= 0 || room.DeleteStatus == 1)
                continue;
            var vertexArray = new Vector2[room.PointGUIDList.Count];
            for (var i = 0; i < room.PointGUIDList.Count; i++) {
                var numDto = ShareMethods.GetPointDataByGUID(room.PointGUIDList[i]);
                vertexArray[i] = new Vector2((float) numDto.x, (float) numDto.y);
            }

            //判斷是否是顺时针
            var isClockwise = drawRoomScript.shareMathD.JudgeClockwise(vertexArray);
            foreach (var curWallguid in room.WallGUIDList) {
                var wallDto = ShareMethods.GetWallDataByGUID(curWallguid);
                List<Vector2> outSenceVertexs;
                List<Vector2> inSenceVertexs;
                var wallVectors = ShareMethods.GetWallVertexs(wallDto, out outSenceVertexs, out inSenceVertexs);
                var wallObj = ShareMethods.GetWallGObj(wallDto);
                if (wallObj == null) continue;
                RoomPointDto bpointDto = null;
                RoomPointDto epointDto = null;
                ShareMethods.GetWallBeginAndEndPoint(wallDto, out bpointDto, out epointDto);
                if (bpointDto == null || epointDto == null) continue;

                // Wall length is the begin-to-end distance truncated to int scene units; it sets
                // the ruler width and, times furnitureScale, the length text.
                var distane = (int) shareMathD.GetLineDistanceByDoubleNum(bpointDto.x, bpointDto.y,
                                                                          epointDto.x, epointDto.y);
                Transform wallTexture = null;
                foreach (GameObject wallParent in CHouse3D.all3DWallParent) {
                    if (wallParent != null && wallParent.name.Contains(wallDto.gUID)) {
                        wallTexture = wallParent.transform.Find("WallMesh_B");
                        break;
                    }
                }

                //Margin 面积
                var huoWallAreaStr = string.Empty;
                if (wallTexture)
                {
                    huoWallAreaStr =
                        wallTexture.GetComponent<Renderer>().material.name.Contains("Paper")
                            ? "墙纸:"
                            : "墙漆:";
                }
                else
                {
                    huoWallAreaStr = "墙漆:";
                }

                huoWallAreaStr = string.Empty;
                var winDoorHoleAreainWall = ShareMethods.GetWinDoorHoleAreaInWall(wallDto);
                // Area is length/100 times room height, less the door, window and hole area in the
                // wall, printed in fixed-point format: length 400 and height 2.8 give 11.2, and
                // 2.0 of openings gives 9.20.
                var huoWallArea = distane / 100f * ShareMethods.returnRoomHeight(room);
                var str = string.Format("{0:F}", huoWallArea - winDoorHoleAreainWall);
                var UISprite_B = wallObj.transform.Find("Sprite_B").GetComponent<UISprite>();
                if (UISprite_B) {
                    // GetComponentInChildren also searches the sprite's own object, so the first
                    // widget found there takes the wall length as its width.
                    if (UISprite_B.GetComponentInChildren<UIWidget>())
                        UISprite_B.GetComponentInChildren<UIWidget>().width = distane;
                    var Rulers_B_Label = UISprite_B.GetComponentInChildren<UILabel>();
                    if (Rulers_B_Label)
                    {
                        if (drawRoomScript.IsAreaShow && drawRoomScript.IsLengthShow)
                        {
                            Rulers_B_Label.text = (distane * ShareMethods.furnitureScale) + "mm," + huoWallAreaStr +
                                                  str + "m²";
                        }
                        else if (!drawRoomScript.IsAreaShow && drawRoomScript.IsLengthShow)
                        {
                            Rulers_B_Label.text = (distane * ShareMethods.furnitureScale).ToString();
                        }
                        else if (drawRoomScript.IsAreaShow && !drawRoomScript.IsLengthShow)
                        {
                            Rulers_B_Label.text = huoWallAreaStr + str + "m²";
                        }

                        // Labels on sprites whose z rotation is in (0,90] or [270,360] stay
                        // unrotated; any other angle turns the label 180 degrees so the text keeps
                        // reading the right way up.
                        var zRotation = UISprite_B.transform.localEulerAngles.z;
                        if ((zRotation <= 90 && zRotation > 0) || (zRotation <= 360 && zRotation >= 270))
                            Rulers_B_Label.transform.localEulerAngles = Vector3.zero;
                        else
                            Rulers_B_Label.transform.localEulerAngles = new Vector3(0, 0, 180);
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("ReloadWallMarkingLine end");
    }


    /// <summary>
    /// Sets size labels on non-deleted products in the plan; grouped products are looked up inside
    /// their group object under houseAnchor, others directly under houseAnchor. The first product
    /// whose object is not found ends the whole pass.
    /// </summary>
    public void SetAllFurnitureSize(bool isShow = true) {
        if (ShareMethods.currentProgramData.RoomProductDtoList == null ||
            ShareMethods.currentProgramData.RoomProductDtoList.Count <= 0) return;
        var myData = ShareMethods.currentProgramData.RoomProductDtoList;
        GameObject subOBj = null;
        for (var i = 0; i < myData.Count; i++) {
            if (myData[i].DeleteStatus == 1) continue;
            if (!string.IsNullOrEmpty(myData[i].GroupGUID)) {
                var zuOBj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.houseAnchor, myData[i].GroupGUID);
                subOBj = ShareMethods.GetSubGameObjectBySubName(zuOBj, myData[i].gUID);
            }
            else {
                subOBj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.houseAnchor, myData[i].gUID);
            }

            if (subOBj == null) return;
            FurnitureSize(subOBj, isShow);
        }
    }

    /// <summary>
    /// 设置单个物体代表是索引下的测量是否显示的功能
    /// </summary>
    /// <param name="name"></param>
    /// <param name="gObj"></param>
    /// <param name="isShow"></param>
    public void SetSingleFurnitureSize(string name, GameObject gObj, bool isShow = true) {
        // A given object is used directly; otherwise name is treated as a product GUID and
        // resolved the same way as in SetAllFurnitureSize, ending quietly when the product or its
        // object is not found.
        GameObject subOBj = null;
        if (gObj != null) {
            subOBj = gObj;
            name = gObj.name;
        }
        else {
            var obj = ShareMethods.GetProductDataByGUID(name);

            if (obj == null) return;
            if (!string.IsNullOrEmpty(obj.GroupGUID)) {
                var zuOBj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.houseAnchor, obj.GroupGUID);
                subOBj = ShareMethods.GetSubGameObjectBySubName(zuOBj, obj.gUID);
            }
            else {
                subOBj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.houseAnchor, obj.gUID);
            }
        }

        if (subOBj == null) return;
        FurnitureSize(subOBj, isShow);
    }

    /// <summary>
    /// Only objects carrying FurnitureInfo3D are touched. Labels show the UITexture's local size
    /// times 10 and sit 10 units outside the left and bottom edges: an 80×60 texture shows 600 on
    /// the left label at x -50 and 800 on the bottom label at y -40. The labels are visible only
    /// for 2D furniture sorts and when isShow is true.
    /// </summary>
    private void FurnitureSize(GameObject temp, bool isShow = true) {
        FurnitureInfo3D glo = null;
        glo = temp.GetComponent<FurnitureInfo3D>();
        if (glo != null) {
            var tex = temp.GetComponent<UITexture>();
            var leftLabel = temp.transform.Find("leftLabel").GetComponent<UILabel>();
            var bottomLabel = temp.transform.Find("bottomLabel").GetComponent<UILabel>();
            if (tex != null) {
                var fur_size = tex.localSize;
                leftLabel.text = string.Format("{0}", fur_size.y * 10);
                bottomLabel.text = string.Format("{0}", fur_size.x * 10);
                leftLabel.transform.localPosition = new Vector3(-fur_size.x / 2 - 10, 0, 0);
                bottomLabel.transform.localPosition = new Vector3(0, -fur_size.y / 2 - 10, 0);
            }

            var lableActive = Is2DFurniture(glo.myProSort);
            leftLabel.gameObject.SetActive(lableActive && isShow);
            bottomLabel.gameObject.SetActive(lableActive && isShow);
        }
    }

    /// <summary>
    /// True only for the six listed sorts; any other sort keeps the size labels hidden.
    /// </summary>
    private bool Is2DFurniture(ProduceSortList sort) {
        var result = false;
        if (sort == ProduceSortList.defaultCommon || sort == ProduceSortList.defaultZhuZi ||
            sort == ProduceSortList.defaultChuangID || sort == ProduceSortList.defaultHuanRaoZhuo ||
            sort == ProduceSortList.defaultHuanRaoYi || sort == ProduceSortList.defaultChaJi) result = true;
        return result;
    }


    //创建标尺
    public void createBiaoChiObj(BiaoChi BiaoChiDto, Vector2 bp, Vector2 ep1, Vector2 ep) {
        // Builds or updates a two-part ruler, segment bp→ep1 and segment ep1→ep. Each part exists
        // only when its segment is longer than 5 units, and a shorter part is destroyed. An
        // existing part is reused through the GUID stored on BiaoChiDto; otherwise a new child of
        // biaoChi is made and its random GUID name is written back to the DTO.
        var distance = Vector2.Distance(ep1, bp);
        //如果小于5，就不创建
        if (distance > 5) {
            var alfaAngle = drawRoomScript.shareMathD.anglefromLine(bp, ep1);
            //先验证是否存在对象

            if (BiaoChiDto.BiaoChiGUID1 != null)
                _newBiaoChi = ShareMethods.GetSubGameObjectBySubName(biaoChi, BiaoChiDto.BiaoChiGUID1);

            // When the DTO has no GUID yet, this is null only because both fields are cleared at
            // the end of every call; without that clearing, an object from an earlier ruler would
            // be reused here.
            if (_newBiaoChi == null) {
                _newBiaoChi = NGUITools.AddChild(biaoChi, biaoChiPrefab);
                _newBiaoChi.name = Guid.NewGuid().ToString();
                BiaoChiDto.BiaoChiGUID1 = _newBiaoChi.name;
            }

            _newBiaoChi.transform.localPosition = new Vector3(bp.x, bp.y, 0);
            var But = _newBiaoChi.GetComponent<UIButtonMessage>();
            But.target = houseParent;
            // The widget and collider stretch to the segment length, and the collider center at
            // half that length places the clickable area between bp and ep1.
            _newBiaoChi.GetComponent<UIWidget>().width = (int) distance;

            _newBiaoChi.transform.localRotation =
                Quaternion.Euler(new Vector3(0f, 0f, alfaAngle + 180));
            _newBiaoChi.GetComponent<UIWidget>().depth = 12;
            var boxColider = _newBiaoChi.GetComponent<BoxCollider>();
            boxColider.size = new Vector3(distance, boxColider.size.y, boxColider.size.z);
            boxColider.center = new Vector3(distance / 2, boxColider.center.y, boxColider.center.z);
            var labelUi = _newBiaoChi.GetComponentInChildren<UILabel>();

            // Both factors are truncated to int before multiplying, so 123.9 units with a scale of
            // 10.5 shows 1230.
            var width = (int) distance * (int) ShareMethods.furnitureScale;
            labelUi.text = width.ToString();
            labelUi.transform.localPosition = new Vector3(distance / 2, 10, 0);
        }
        else {
            //如果存在就删除
            //先验证是否存在对象
            if (BiaoChiDto.BiaoChiGUID1 != null) {
                _newBiaoChi = ShareMethods.GetSubGameObjectBySubName(biaoChi, BiaoChiDto.BiaoChiGUID1);
                Destroy(_newBiaoChi);
            }
        }

        // The second part repeats the same steps for ep1→ep with its own object and BiaoChiGUID2.
        var distance1 = Vector2.Distance(ep1, ep);
        if (distance1 > 5) {
            var alfaAngle = drawRoomScript.shareMathD.anglefromLine(ep1, ep);

            if (BiaoChiDto.BiaoChiGUID2 != null)
                _newBiaoChi1 = ShareMethods.GetSubGameObjectBySubName(biaoChi, BiaoChiDto.BiaoChiGUID2);
            if (_newBiaoChi1 == null) {
                _newBiaoChi1 = NGUITools.AddChild(biaoChi, biaoChiPrefab);
                _newBiaoChi1.name = Guid.NewGuid().ToString();
                BiaoChiDto.BiaoChiGUID2 = _newBiaoChi1.name;
            }

            _newBiaoChi1.transform.localPosition = new Vector3(ep1.x, ep1.y, 0);
            var But = _newBiaoChi1.GetComponent<UIButtonMessage>();
            But.target = houseParent;
            _newBiaoChi1.GetComponent<UIWidget>().width = (int) distance1;

            _newBiaoChi1.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, alfaAngle + 180));
            _newBiaoChi1.GetComponent<UIWidget>().depth = 12;

            var boxColider = _newBiaoChi1.GetComponent<BoxCollider>();
            boxColider.size = new Vector3(distance1, boxColider.size.y, boxColider.size.z);
            boxColider.center = new Vector3(distance1 / 2, boxColider.center.y, boxColider.center.z);
            var labelUi = _newBiaoChi1.GetComponentInChildren<UILabel>();
            var width = (int) distance1 * (int) ShareMethods.furnitureScale;
            labelUi.text = width.ToString();
            labelUi.transform.localPosition = new Vector3(distance1 / 2, 10, 0);
        }
        else {
            //如果存在就删除
            //先验证是否存在对象
            if (BiaoChiDto.BiaoChiGUID2 != null) {
                _newBiaoChi1 = ShareMethods.GetSubGameObjectBySubName(biaoChi, BiaoChiDto.BiaoChiGUID2);
                Destroy(_newBiaoChi1);
            }
        }

        _newBiaoChi = null;
        _newBiaoChi1 = null;
        // The DTO is added to DrawLineTo2D's list once, whether or not either part ended up drawn.
        if (!DrawLineTo2D.current.preceptBiaoChiDto.Contains(BiaoChiDto))
            DrawLineTo2D.current.preceptBiaoChiDto.Add(BiaoChiDto);
    }

    public void ShowLengthRulers() {
        // Furniture size labels follow the length setting; the flag must be set before ShowRulers
        // and ReloadWallMarkingLine, which both read it.
        SetAllFurnitureSize();
        IsLengthShow = true;
        ShowRulers();
        ReloadWallMarkingLine();
    }

    public void HideLengthRulers() {
        SetAllFurnitureSize(false);
        IsLengthShow = false;
        ShowRulers();
        ReloadWallMarkingLine();
    }

    public void ShowAreaRulers() {
        // Area display has no furniture labels, so setting the flag and rerunning both ruler
        // passes is enough.
        IsAreaShow = true;
        ShowRulers();
        ReloadWallMarkingLine();
    }

    public void HideAreaRulers() {
        IsAreaShow = false;
        ShowRulers();
        ReloadWallMarkingLine();
    }
}

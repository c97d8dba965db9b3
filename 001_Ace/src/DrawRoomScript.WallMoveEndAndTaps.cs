/*
 * Handles the end of a wall drag and the touch gestures on the 2D floor plan. MoveWallEnd first
 * folds stray points on the moved wall's ends into those ends. It then redraws only that wall,
 * reframes the camera on the point list, and re-places the custom images hung on walls using the
 * wall meshes. Pinching reparents houseAnchor under the pivot houseAnParent at the finger
 * position, so later scale changes act around it; curScaleSize, numScale and the bounds in
 * isOutBGBorder limit the zoom and keep labels and the scale bar in proportion. isPinch and isMove
 * are raised while pinching and make OnTap ignore taps. Otherwise OnTap clears the chosen wall and
 * dispatches by drawing mode, and TapSelectRoom highlights a room and reports its type and style
 * through CSencesController.
 */
using UnityEngine;
using System.Collections.Generic;
using PointDescirbe = RoomInfo.PointDesc;
using WallDescirbe = RoomInfo.WallDesc;
using LitJson;

using DilitechUnityShare;

public partial class DrawRoomScript : MonoBehaviour  {

    /// <summary>
    /// 每次移动墙壁之后检查墙壁的点是否能添加重合房间，墙壁的长度，并合并数据 其墙壁不能处于选中状态
    /// 其实只有补偿墙壁存在的时候，用 移动后的点 和最远的墙壁的另外一个点比较额距离，如果比另外一堵墙的长度大，则删除一段补偿墙壁
    /// 新创建的墙壁中的点可能会和之前的墙壁中的点是重合的，所以首先需要检查一下点，去除重合的点
    /// </summary>
    public void MoveWallEnd(GameObject curMoverWallGObj)
    {
        ShareMethods.shareMethods.AddLogStrMessage("DragRoom.MoveWallEnd begin!!");
        // Resets the per-move state: both creation flags go back to true and the last begin/end
        // points recorded during this move are cleared, so nothing carries over into the next
        // drag.
        moveWallCreatBeginPoint = true;
        moveWallCreatEndPoint = true;
        _curMoveWallLastBeginPoint = null;
        _curMoveWallLastEndPoint = null;
        // Point merging must run before the redraw, because it rewrites wall begin/end GUIDs and
        // deletes absorbed points, and ReloadAllWall then draws from that merged data. The wall
        // object's name is its GUID, which is how its data is looked up.
        if (curMoverWallGObj != null)
        {
            //删除和移动墙壁相交的点
            MoveWallEndCheckOverlapPoint(curMoverWallGObj);
            ShareMethods.shareMethods.AddLogStrMessage("DragRoom.MoveWallEnd begin 222222!!");


            //重画要移动的墙壁
            List<RoomWallDto> tempRoomWallDtoList = new List<RoomWallDto>();
            // The list holds only the moved wall, so only that wall is passed to ReloadAllWall.
            RoomWallDto currentRoomWallDto = ShareMethods.GetWallDataByGUID(curMoverWallGObj.name);
            tempRoomWallDtoList.Add(currentRoomWallDto);

            DrawHouseImage.current.ReloadAllWall(true, true, tempRoomWallDtoList);

            ShareMethods.shareMethods.AddLogStrMessage("DragRoom.MoveWallEnd begin 3333333!!");
        }

        //相机自动拉伸
        cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800f);

        // Runs after the wall data and the redraw have been updated, because
        // ChangeWallCustomImageScale reads the bounds of the wall meshes to place each image.
        ChangeWallCustomImageScale();
        ShareMethods.shareMethods.AddLogStrMessage("DragRoom.MoveWallEnd end!!");
    }

    /// <summary>
    /// Re-positions and re-sizes the custom images attached to live walls. It checks each
    /// non-deleted wall against each non-deleted image with a matching WallGUID. It looks for the
    /// image's GameObject as the first child of furniturePanel whose name contains the image GUID,
    /// and skips images with no object. When customImageDic holds a value for the image, it
    /// recomputes the stored position. It then passes width, height and display mode to
    /// cHouse3D.ModificationCustomImageData. The cost grows with walls × images × panel children.
    /// </summary>
    public void ChangeWallCustomImageScale()
    {
        ShareMethods.shareMethods.AddLogStrMessage("ChangeWallCustomImageScale begin");
        foreach (RoomWallDto wallInfo in ShareMethods.currentProgramData.WallList)
        {
            if (wallInfo.DeleteStatus == (int)DeleteStatusType.Deleted)
            {
                continue;
            }
            foreach (HouseUsedCustomImage usedCustomImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                if (usedCustomImage.State == (int)DeleteStatusType.Deleted)
                {
                    continue;
                }
                if (wallInfo.gUID == usedCustomImage.WallGUID)
                {
                    GameObject customImageGObj2 = null;
                    for (int i = 0; i < GlobalObject.furniturePanel.transform.childCount; i++)
                    {
                        if (GlobalObject.furniturePanel.transform.GetChild(i).name.Contains(usedCustomImage.gUID))
                        {
                            customImageGObj2 = GlobalObject.furniturePanel.transform.GetChild(i).gameObject;
                            break;
                        }
                    }
                    if (customImageGObj2 == null)
                    {
                        continue;
                    }
                    // Images without an entry in customImageDic keep their stored coordinate and
                    // are only re-sized below.
                    if (customImageDic.ContainsKey(usedCustomImage.gUID))
                    {
                        GameObject targetWallGObj = CHouse3D_DragObject.current.returnWallChildObj(usedCustomImage.WallGUID, usedCustomImage.WallMeshName);
                        if (targetWallGObj != null && targetWallGObj.GetComponent<MeshFilter>() != null)
                        {
                            // The wall child mesh's bounds give a 2D segment from the min (x,z)
                            // corner to the max (x,z) corner. The new image point is computed from
                            // that segment and the image's customImageDic value.
                            Vector2 p0 = new Vector2(targetWallGObj.GetComponent<MeshFilter>().mesh.bounds.min.x, targetWallGObj.GetComponent<MeshFilter>().mesh.bounds.min.z);
                            Vector2 p1 = new Vector2(targetWallGObj.GetComponent<MeshFilter>().mesh.bounds.max.x, targetWallGObj.GetComponent<MeshFilter>().mesh.bounds.max.z);
                            Vector2 to2di = shareMathD.GetPointByMarginSegmentBeginPointTo2D(p0, p1, customImageDic[usedCustomImage.gUID]);
                            // coordinate holds three '_'-separated fields: x, rotation about Z, y.
                            // Only field 1 is kept, so "120_90_300" becomes "<new x>_90_<new y>".
                            string[] coordinatecs = usedCustomImage.coordinate.Split('_');
                            float tempRotationZ = float.Parse(coordinatecs[1]);
                            usedCustomImage.coordinate = to2di.x.ToString() + "_" + tempRotationZ + "_" + to2di.y.ToString();
                        }
                    }
                    Params param2 = new Params();
                    // Exactly one mode flag is set. JuZhong and ZhengPu map to their own flag, and
                    // any other ShowType falls through to isPingPu.
                    if (usedCustomImage.ShowType == CustomImageType.JuZhong)
                    {
                        param2.isJuZhong = 1;
                    }
                    else if (usedCustomImage.ShowType == CustomImageType.ZhengPu)
                    {
                        param2.isZhengPu = 1;
                    }
                    else
                    {
                        param2.isPingPu = 1;
                    }
                    param2.width = usedCustomImage.Width;
                    param2.height = usedCustomImage.Height;
                    cHouse3D.ModificationCustomImageData(param2, customImageGObj2);

                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("ChangeWallCustomImageScale end");
    }

    /// <summary>
    /// Absorbs points that lie on either end of the moved wall. Each live point other than the
    /// wall's own two ends is measured against the begin point first, then the end point. A
    /// matching point whose begin and end wall references add up to more than one has all those
    /// walls retargeted to the wall's end; it is then marked deleted and its GameObject destroyed.
    /// For example, with a tolerance of 5, a corner 3 units from the begin point and joined to two
    /// walls is replaced by the begin point in both walls.
    /// </summary>
    void MoveWallEndCheckOverlapPoint(GameObject curMoverWallGObj)
    {
        if (curMoverWallGObj == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("MoveWallEndCheckOverlapPoint begin!!");
        RoomWallDto roomWall = ShareMethods.GetWallDataByGUID(curMoverWallGObj.name);
        RoomPointDto pointBegin = null;
        RoomPointDto pointEnd = null;
        if(roomWall != null)
        {
            // Nothing is done unless the wall data and both of its end points resolve.
            ShareMethods.GetWallBeginAndEndPoint(roomWall,out pointBegin,out pointEnd);
            if(pointBegin != null && pointEnd != null)
            {
                Vector2 beginVector2 = new Vector2((float)pointBegin.x, (float)pointBegin.y);
                Vector2 endVetor2 = new Vector2((float)pointEnd.x, (float)pointEnd.y);


                foreach (RoomPointDto point in ShareMethods.currentProgramData.PointList)
                {
                    // The wall's own ends are excluded, since each would match itself at distance
                    // zero and be absorbed.
                    if(point == null || point.DeleteStatus == (int)DeleteStatusType.Deleted || point.gUID == pointBegin.gUID || point.gUID == pointEnd.gUID)
                    {
                        continue;
                    }
                    // A point near both ends, as on a very short wall, is tested against the begin
                    // point first and, through the else-if, merged only into it.
                    Vector2 target = new Vector2((float)point.x, (float)point.y);
		
                    //误差值设置为墙壁宽度的一半
                    if(Vector2.Distance(beginVector2,target) < shareMathD.twoPointDis/2 )
                    {
                        List<RoomWallDto> breginWallDtoList = new List<RoomWallDto>();
                        List<RoomWallDto> endWallDtoList = new List<RoomWallDto>();
                        ShareMethods.GetWallsByPoint(point,out breginWallDtoList,out endWallDtoList);
                        // A point referenced by at most one wall end is left in place even when it
                        // lies within tolerance.
                        if(breginWallDtoList.Count+endWallDtoList.Count > 1)
                        {
                            // Only live walls in WallList are changed. Each one found in the
                            // point's begin list gets its BeginPointGUID, and each in its end list
                            // gets its EndPointGUID, set to the moved wall's begin point.
                            foreach (RoomWallDto roomWallDto in ShareMethods.currentProgramData.WallList)
                            {
                                if(roomWallDto == null || roomWallDto.DeleteStatus == (int)DeleteStatusType.Deleted)
                                {
                                    continue;
                                }
                                foreach(RoomWallDto temp in breginWallDtoList)
                                {
                                    if(roomWallDto.gUID == temp.gUID)
                                    {
                                        roomWallDto.BeginPointGUID = pointBegin.gUID;
                                    }
                                }
                                foreach(RoomWallDto temp in endWallDtoList)
                                {
                                    if(roomWallDto.gUID == temp.gUID)
                                    {
                                        roomWallDto.EndPointGUID = pointBegin.gUID;
                                    }
                                }
                            }

                            // The absorbed point is soft-deleted through DeleteStatus, which
                            // leaves PointList, still being walked by the outer loop, unchanged in
                            // size. Its drawn GameObject is destroyed.
                            foreach(RoomPointDto testPoint in ShareMethods.currentProgramData.PointList)
                            {
                                if(testPoint == null || testPoint.DeleteStatus == (int)DeleteStatusType.Deleted)
                                {
                                    continue;
                                }
                                if(testPoint.gUID == point.gUID)
                                {
                                    testPoint.DeleteStatus = (int)DeleteStatusType.Deleted;
                                    GameObject tempPoint = ShareMethods.GetPointGObj(point);
                                    if(tempPoint != null)
                                    {
                                        Destroy(tempPoint);
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    else if(Vector2.Distance(endVetor2,target) < shareMathD.twoPointDis/2 )
                    {
                        List<RoomWallDto> breginWallDtoList = new List<RoomWallDto>();
                        List<RoomWallDto> endWallDtoList = new List<RoomWallDto>();
                        ShareMethods.GetWallsByPoint(point,out breginWallDtoList,out endWallDtoList);
                        if(breginWallDtoList.Count+endWallDtoList.Count > 1)
                        {
                            // Same retargeting as the begin branch, but the walls are now pointed
                            // at the moved wall's end point.
                            foreach (RoomWallDto roomWallDto in ShareMethods.currentProgramData.WallList)
                            {
                                if(roomWallDto == null || roomWallDto.DeleteStatus == (int)DeleteStatusType.Deleted)
                                {
                                    continue;
                                }
                                foreach(RoomWallDto temp in breginWallDtoList)
                                {
                                    if(roomWallDto.gUID == temp.gUID)
                                    {
                                        roomWallDto.BeginPointGUID = pointEnd.gUID;
                                    }
                                }
                                foreach(RoomWallDto temp in endWallDtoList)
                                {
                                    if(roomWallDto.gUID == temp.gUID)
                                    {
                                        roomWallDto.EndPointGUID = pointEnd.gUID;
                                    }
                                }
                            }

                            foreach(RoomPointDto testPoint in ShareMethods.currentProgramData.PointList)
                            {
                                if(testPoint == null || testPoint.DeleteStatus == (int)DeleteStatusType.Deleted)
                                {
                                    continue;
                                }
                                if(testPoint.gUID == point.gUID)
                                {
                                    testPoint.DeleteStatus = (int)DeleteStatusType.Deleted;
                                    GameObject tempPoint = ShareMethods.GetPointGObj(point);
                                    if(tempPoint != null)
                                    {
                                        Destroy(tempPoint);
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("MoveWallEndCheckOverlapPoint end!!");
    }

    /// <summary>
    /// Zooms the 2D plan around the pinch point in three phases. Pinches over UI, while paused, or
    /// in 3D view are ignored. Started places the pivot and attaches the plan to it. Updated hands
    /// each step to MyOnPinchMove. isPinch and isMove stay true until Ended, which blocks OnTap in
    /// the meantime.
    /// </summary>
    void OnPinch(PinchGesture gesture)
    {
        if(UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnPinch start ");
        if (ShareMethods.shareMethods.isPauseUnity)
        {
            return;
        }
	
        if (ShareMethods.is3D)
        {
            return;
        }
        if (gesture.Phase == ContinuousGesturePhase.Started)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnPinch 1 ");
			
            Ray ray = GlobalObject.camera2D.ScreenPointToRay(gesture.Position);
            RaycastHit[] hits = Physics.RaycastAll(ray, Mathf.Infinity);
            // If several hits carry the DrawBG tag, the last one in the array sets the pivot. With
            // none, the pivot keeps its previous position.
            foreach (RaycastHit hit in hits)
            {
                if (hit.transform.CompareTag("DrawBG"))
                {
                    houseAnParent.position = hit.point;
                }
            }
            // Assigning Transform.parent keeps houseAnchor's world transform, so the plan does not
            // jump when it is attached to the pivot.
            houseAnParent.localScale = GlobalObject.houseAnchor.transform.localScale;
            GlobalObject.houseAnchor.transform.parent = houseAnParent;
            isPinch = true;
            isMove = true;
        }
        else if (gesture.Phase == ContinuousGesturePhase.Updated)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnPinch 2 ");
            MyOnPinchMove(gesture);
        }
        else if (gesture.Phase == ContinuousGesturePhase.Ended)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnPinch 3 ");
            // On Ended, houseParent is attached to camera2D and the gesture flags are cleared so
            // taps work again. SetWallBoxSize is then called for currentChooseWall.
            houseParent.transform.parent = GlobalObject.camera2D.transform;
            isPinch = false;
            isMove = false;
            SetWallBoxSize(currentChooseWall);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnPinch end ");
    }

    /// <summary>
    /// Steps curScaleSize by scaleChangeNum on each update: a positive Delta raises it, and any
    /// other Delta, including 0, lowers it. numScale, the wall-label scale, moves the opposite way
    /// by 0.1. When a step would pass a limit, curScaleSize snaps to that limit and numScale stays
    /// unchanged. For example, with curScaleSize 1.0, step 0.1 and max 1.05, 1.1 ≥ 1.05, so
    /// curScaleSize becomes 1.05.
    /// </summary>
    void MyOnPinchMove(PinchGesture gesture)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyOnPinchMove start ");

        if (ShareMethods.shareMethods.isAddProductGroup)
        {
            return;
        }
        if (gesture.Delta > 0)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyOnPinchMove 1 ");
            if (curScaleSize + scaleChangeNum >= maxScaleSize)
            {
                curScaleSize = maxScaleSize;
            }
            else
            {
                curScaleSize = curScaleSize + scaleChangeNum;
                numScale = numScale - 0.1f;
                // numScale is floored at 0.5 here. Its upper caps are maxScaleSize in the other
                // branch and 1.5 in setCurHouseAnParentScale.
                if (numScale <= 0.5f)
                {
                    numScale = 0.5f;
                }
            }
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyOnPinchMove 2 ");
            if (curScaleSize - scaleChangeNum <= minScaleSize)
            {
                curScaleSize = minScaleSize;
            }
            else
            {
                curScaleSize = curScaleSize - scaleChangeNum;
                numScale = numScale + 0.1f;
                if (numScale >= maxScaleSize)
                {
                    numScale = maxScaleSize;
                }
            }
        }

        //当前位置 加上 边框的最大值(如果当前位置加上边框之后宽度大于底板，则把图片拉回去)
        if (!isOutBGBorder(curScaleSize, false))
        {
            // When houseParent already lies outside the bounds for the new scale, nothing is
            // applied and nothing is pulled back, because isMove is passed as false. curScaleSize
            // and numScale still keep their stepped values.
            return;
        }


        // Only a scale that passes the border check reaches the pivot transform and the labels.
        setCurHouseAnParentScale();
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyOnPinchMove end ");
    }

    /// <summary>
    /// Applies curScaleSize to the pivot and counter-scales overlay elements. revert is the inverse
    /// scale: at 2.0 it is 0.5. Each line's label under Sprite_B then gets 0.5, and a negative Y
    /// sign is kept for mirrored labels, giving (0.5, -0.5, 0.5).
    /// </summary>
    void setCurHouseAnParentScale()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setCurHouseAnParentScale start ");
        houseAnParent.localScale = new Vector3(curScaleSize, curScaleSize, curScaleSize);
        float revert = 1 / houseAnParent.localScale.x;
        for (int i = 0; i < GlobalObject.lines.transform.childCount; i++)
        {
            GameObject child = GlobalObject.lines.transform.GetChild(i).gameObject;
            // The two selection markers and inactive children are skipped. Every other child of
            // lines is expected to have a Sprite_B child holding a UILabel.
            if (child.name == "wall_choosestate" || (!child.activeSelf) || child.name == "ChooesWallState")
            {
                continue;
            }
            UILabel tempzhuangshi = child.transform.Find("Sprite_B").GetComponentInChildren<UILabel>();
            if (tempzhuangshi.transform.localScale.y < 0)
            {
                tempzhuangshi.transform.localScale = new Vector3(revert, -revert, revert);
            }
            else
            {
                tempzhuangshi.transform.localScale = new Vector3(revert, revert, revert);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setCurHouseAnParentScale 1 ");
        // The scale bar width follows the zoom as curScaleSize × exceptNum. Its height, 27 /
        // revert, equals 27 × curScaleSize, and the int cast truncates, so at 1.5 the height is
        // 40.
        GlobalObject.bilichiBar.GetComponent<UISprite>().GetComponent<UIWidget>().width = (int)(curScaleSize * ShareMethods.exceptNum);
        GlobalObject.bilichiBar.GetComponent<UISprite>().GetComponent<UIWidget>().height = (int)(27 / revert);


        GameObject helpNumber = GlobalObject.bilichiBar.transform.GetChild(0).gameObject;
        // The bar's first child is pinned near its left end at x = -(width - 55) / 2, so a
        // 200-wide bar puts it at -72.5.
        helpNumber.transform.localPosition = new Vector3(-(GlobalObject.bilichiBar.GetComponent<UISprite>().GetComponent<UIWidget>().width - 55) / 2f, helpNumber.transform.localPosition.y, helpNumber.transform.localPosition.z);
        foreach (RoomDto roomDto in ShareMethods.currentProgramData.RoomList)
        {
            foreach (string wallguid in roomDto.WallGUIDList)
            {
                RoomWallDto wall = ShareMethods.GetWallDataByGUID(wallguid);
                if (wall != null)
                {
                    GameObject wallGobj = ShareMethods.GetWallGObj(wall);
                    if (wallGobj != null)
                    {
                        GameObject spritB = wallGobj.transform.Find("Sprite_B").gameObject;
                        UILabel lebelSpriteB = spritB.GetComponentInChildren<UILabel>();
                        // The 1.5 cap is written back to the numScale field, so it persists into
                        // later pinch steps. The label of each wall in every room is then set to
                        // that value.
                        if(numScale>1.5f)
                        {
                            numScale=1.5f;
                        }
                        lebelSpriteB.transform.localScale = new Vector3(numScale, numScale, numScale);
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setCurHouseAnParentScale end ");
    }

    /// <summary>
    /// 检查是否超出边界，超出时返回 false
    /// </summary>
    /// <param name="cScaleSize">目标缩放大小</param>
    /// <param name="isMove">超出边界时是否拉回</param>
    public bool isOutBGBorder(float cScaleSize, bool isMove)
    {
        // The allowed range of houseParent's local position widens linearly with zoom, where d =
        // cScaleSize - minScaleSize. The right and up limits are 6500 + 45135·d; the left and down
        // limits are -6000 - 45000·d. At d = 0.1 that gives 11013.5 and -10500. Sides are tested
        // in the order right, left, up, down, and the first failure returns false. With isMove,
        // the position is set 100 units inside that one side only. Inside this method the
        // parameter isMove hides the field of the same name.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isOutBGBorder start ");
        //右
        float sizeRight = (cScaleSize - minScaleSize) * 45135 + 6500;
        //左
        float sizeLeft = (cScaleSize - minScaleSize) * -45000 + -6000;
        //下
        float sizeDown = (cScaleSize - minScaleSize) * -45000 + -6000;
        //上
        float sizeUp = (cScaleSize - minScaleSize) * 45135 + 6500;
        // Right, up and down already fail at equality, while left fails only when strictly below
        // its limit.
        if (houseParent.transform.localPosition.x >= sizeRight)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isOutBGBorder 1 ");
            if (isMove)
            {
                houseParent.transform.localPosition = new Vector3(sizeRight - 100, houseParent.transform.localPosition.y, houseParent.transform.localPosition.z);
            }
            return false;
        }
        if (houseParent.transform.localPosition.x < sizeLeft)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isOutBGBorder 2 ");
            if (isMove)
            {
                houseParent.transform.localPosition = new Vector3(sizeLeft + 100, houseParent.transform.localPosition.y, houseParent.transform.localPosition.z);
            }
            return false;
        }
        if (houseParent.transform.localPosition.y >= sizeUp)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isOutBGBorder 3 ");
            if (isMove)
            {
                houseParent.transform.localPosition = new Vector3(houseParent.transform.localPosition.x, sizeUp - 100, houseParent.transform.localPosition.z);

            }
            return false;
        }
        if (houseParent.transform.localPosition.y <= sizeDown)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isOutBGBorder 4 ");
            if (isMove)
            {
                houseParent.transform.localPosition = new Vector3(houseParent.transform.localPosition.x, sizeDown + 100, houseParent.transform.localPosition.z);
            }
            return false;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isOutBGBorder end ");
        return true;
    }

    /// <summary>
    /// Restores the chosen wall's look and shrinks its opening collider back. currentChooseWall
    /// itself is not cleared here. Colors are restored only when ProviderVersion is 2. The
    /// UITexture gets facsimileWallColor in facsimile mode and defaultWallColor otherwise, and any
    /// Renderer material gets defaultWallColor2D in both cases.
    /// </summary>
    public void clearCurChooseWall()
    {
        //恢复颜色
        ShareMethods.shareMethods.AddLogStrMessage("clearCurChooseWall start ");
        if (currentChooseWall == null)
        {
            return;
        }
        if (facsimileState)
        {
            ShareMethods.shareMethods.AddLogStrMessage("clearCurChooseWall 1 ");
            if (ShareMethods.currentProgramData.ProviderVersion == 2)
            {
                if (currentChooseWall != null && currentChooseWall.GetComponent<UITexture>() != null)
                currentChooseWall.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.facsimileWallColor;
                if (currentChooseWall != null)
                {
                    if (currentChooseWall.GetComponent<Renderer>() != null)
                    {
                        if (currentChooseWall.GetComponent<Renderer>().material != null)
                        { 
                            currentChooseWall.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor2D;
                        }
                    }
                }
            }
        }
        else if (ShareMethods.currentProgramData.ProviderVersion == 2)
        {
            ShareMethods.shareMethods.AddLogStrMessage("clearCurChooseWall 2 ");
            if (currentChooseWall != null && currentChooseWall.GetComponent<UITexture>() != null)
                currentChooseWall.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.defaultWallColor;
            if (currentChooseWall != null)
            {
                if (currentChooseWall.GetComponent<Renderer>() != null)
                {
                    if (currentChooseWall.GetComponent<Renderer>().material != null)
                    {
                        currentChooseWall.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor2D;
                    }
                }
            }
        }

        //关闭开口的 box collider，重新设置它的box collider大小
        GameObject container = ShareMethods.GetSubGameObjectBySubName(currentChooseWall, "BOX");
        // The BOX child's collider keeps its x length, while its height returns to wallBoxNum and
        // its depth to 0. The wall choose marker is then parked far away at x = 100000, but only
        // when that collider exists.
        if (container != null && container.GetComponent<BoxCollider>() != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("clearCurChooseWall 3 ");
            BoxCollider collider = container.GetComponent<BoxCollider>();
            if (collider != null)
            {
                collider.size = new Vector3(collider.size.x, DrawHouseImage.current.wallBoxNum, 0);

            }
            if (GlobalObject.wallChooseState != null)
            {
                GlobalObject.wallChooseState.transform.localPosition = new Vector3(100000, 0, 0);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("clearCurChooseWall end ");
    }

    /// <summary>
    /// Single-tap handler for the 2D plan. A chain of guards returns early and skips the final log.
    /// The guards cover UI hits, wall-length input, fast loading, pause or facsimile scanning, a
    /// tap that ends a long-press drag, and active move, pinch, 3D view or drag. Otherwise it
    /// clears the chosen wall and dispatches by mode: free room drawing, rectangle drawing, or
    /// selection. In selection mode, floors select a room and other hits go to wall, point, door,
    /// window and furniture handling.
    /// </summary>
    private void OnTap(TapGesture gesture)
    {
        if(!string.IsNullOrEmpty(PanelManger.IsClickOnUGUI))
        {
            return;
        }
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap start ");
        if (AccurateDrawShareMathods.current.isForceSetwalllength)//正在输入边长，则不能对户型点进行操作
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("OnTap isDrawRoom 1111");
        if (FastLoadShowRoom.current.isFastLoad)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 1 ");
        if (ShareMethods.shareMethods.isPauseUnity || isBeginFacsimileScanning)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 2 ");
        //长按变成手拖拽地图之后，不再进行操作
        if (curIsLongPress)
        {
            // This tap only consumes the long-press flag, so the next tap is handled normally.
            curIsLongPress = false;
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 3 ");
        //此状态不再响应事件
        if (ShareMethods.shareMethods.isAddProductGroup)
        {
            // In product-group mode the tap is forwarded to DrawLineTo2D as a selection start, and
            // nothing else runs.
            DrawLineTo2D.current.onTapChooseBegin(1, gesture.Position);
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 4 ");
        if (isMove || isPinch || ShareMethods.is3D || isBeginDrag)
        {
            return;
        }


        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 5 ");
        // Outside facsimile start, product-group and cloud-light modes, CSencesController is told
        // to close its UI with "2". This happens on iPad, Windows and macOS, and on other devices
        // only when not drawing a room.
        if (facsimileStart == false && ShareMethods.shareMethods.isAddProductGroup == false && CHouse3D.cHouse3D.isSetCloudLight == false)
        {
            if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.Windows 
				|| ShareMethods.curDeviceType == MyDeviceType.MacOS
				|| isDrawRoom == false)
            {
                CSencesController.Instance.fnTwoClickCloseIOSUI("2");
            }
        }
		ShareMethods.shareMethods.AddLogStrMessage("OnTap isDrawRoom 2222");
        if (CHouse3D.cHouse3D.isSetCloudLight)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 6 ");
            ontapGObj = null;
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 7 ");
            // ontapGObj survives only when the last NGUI hit is tagged MarkingLine. In cloud-light
            // mode it is always cleared.
            if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.CompareTag("MarkingLine"))
            { }
            else
            {
                ontapGObj = null;
            }
            DrawLineTo2D.current.OnDragMoveEnd(1, gesture.Position);

            if (currentChooseWall != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("OnTap isDrawRoom currentChooseWall != null");
                //恢复之前的颜色，全部恢复，可能其他墙壁改变后就置为空了，而没有恢复颜色
                //为了节省系统开销，而不能在这里全部都恢复
                clearCurChooseWall();
            }

            if (isDrawRoom)
            {
                    // Point taps are ignored while an undo or redo is running. ProviderVersion 2
                    // draws through AccurateDrawShareMathods, and any other version through
                    // WallCenterLineDrawScript.
                    if (!CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.isBeginUndoOrRedo)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("OnTap isDrawRoom");
                        if (ShareMethods.currentProgramData.ProviderVersion == 2)
                        {
                            AccurateDrawShareMathods.current.OnTapDrawRoomPoint(gesture);
                        }
                        else
                        {
                            WallCenterLineDrawScript.current.OnTapDrawRoomPoint();
                        }
                        setDrawWallHelpMessage();
                    }
            }
            else if (isDrawRectRoom)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 8 ");
                if (WallCenterLineDrawScript.current.isProhibitGesture())
                {
                    return;
                }
                ShareMethods.shareMethods.AddLogStrMessage("OnTap isDrawRectRoom");
                // EndRectDrawRoom is called from a tap only when it is not a left mouse click and
                // the platform is not iOS.
                if (!isMouseLeftBtnClick && !ShareMethods.CheckPlatformIsiOS())
                {
                    EndRectDrawRoom();
                }


                setDrawWallHelpMessage();
            }
            else
            {
                if (currentChoosePoint != null)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("OnTap currentChoosePoint != null");
                    // The chosen point's collider returns to 30×30 and the point marker is parked
                    // far off. The marker only moves when the point has a BoxCollider.
                    BoxCollider collider = currentChoosePoint.GetComponent<BoxCollider>();
                    if (collider != null)
                    {
                        collider.size = new Vector3(30, 30, -15);

                        GlobalObject.pointChooseState.transform.localPosition = new Vector3(100000, 0, 0);
                    }
                }
                // A collider whose name contains "_myFloor" is treated as a room floor.
                // ProviderVersion 1 selects it through WallCenterLineDrawScript. Other versions
                // select it through AccurateDrawShareMathods, which also records it as
                // DrawLineTo2D's current object.
                if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.name.Contains("_myFloor"))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("OnTap Contains(_myFloor)");
                    if (ShareMethods.currentProgramData.ProviderVersion == 1)
                    {
                        WallCenterLineDrawScript.current.OnTapRoomFloor(UICamera.lastHit.collider.name);
                    }
                    else
                    {
                        AccurateDrawShareMathods.current.setRoomSelectedStatus(UICamera.lastHit.collider.name);
                        DrawLineTo2D.current.currentDrawLine2DProductObj = UICamera.lastHit.collider.gameObject;
                    }
                    //OnTapRoomFloor检测房间的时候会发送通知给IOS，用于读取不同的配置文件
                    if (ShareMethods.curDeviceType != MyDeviceType.iPad &&
                        ShareMethods.curDeviceType != MyDeviceType.MacOS &&
                        ShareMethods.curDeviceType != MyDeviceType.Windows)
                    {
                        mobilePhoneTapAction(gesture);
                    }
                }
                else
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 11 ");
                    // ProviderType, not ProviderVersion, decides between the accurate-draw handler
                    // and the wall, point and object handlers below.
                    if (ShareMethods.currentProgramData.ProviderType == 2)
                    {
                        AccurateDrawShareMathods.current.accurateDrawOnTapAction();
                    }
                    else
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 12 ");
                        //当前不是绘图状态，不进行手势响应
                        if (WallCenterLineDrawScript.current.isProhibitGesture())
                        {
                            return;
                        }
                        //这种墙可能点击匹配墙，点击墙检测到的就是选中点什么迪
                        if (UICamera.lastHit.collider != null && !UICamera.lastHit.collider.name.Contains("littleMapTexture"))
                        {
                            // Any hit other than the littleMapTexture deselects the room: the
                            // floor and click GUID are cleared and the camera frames all points
                            // again. RoomType and StyleID "-1" are sent, the counterpart of the
                            // real values that TapSelectRoom sends.
                            ShareMethods.shareMethods.AddLogStrMessage("OnTap ! UICamera.lastHit.collider.name.Contains(littleMapTexture)");
                            UnselectedRoom();//新增加
                            currentChooseFloor = null;
                            ShareMethods.currentClickRoomGUID = string.Empty;
                            cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800);
                            OntapRoomJson redata = new OntapRoomJson();
                            redata.RoomType = "-1";
                            redata.StyleID = "-1";
                            string re = JsonMapper.ToJson(redata);
                            CSencesController.Instance.returnRoomStyleAndTypeID3DTOIOS(re);
                            ShareMethods.shareMethods.AddLogStrMessage("OnTap ! UICamera.lastHit.collider.name.Contains(littleMapTexture) end");
                        }
                        // Wall and point taps run only when they are not locked and
                        // basicsProviderType is 1. Door, window and furniture taps always run on
                        // this path.
                        if (!lockWallAndPoint && ShareMethods.currentProgramData.basicsProviderType == 1)
                        {
                            //点击墙点 时候的效果，(点击一堵墙的中心线会出现点动画，羊毛只有点击点)
                            WallCenterLineDrawScript.current.OnTapWallOrPoint();
                        }
                        WallCenterLineDrawScript.current.OnTapDoorWinOrFurniture(gesture);
                    }

					// On phones, mobilePhoneTapAction runs for every non-floor tap, including the
					// ProviderType 2 path.
					if (ShareMethods.curDeviceType != MyDeviceType.iPad && ShareMethods.curDeviceType != MyDeviceType.MacOS && ShareMethods.curDeviceType != MyDeviceType.Windows)
                    {
                        //点击墙的事件外面本来么一个mobilePhoneTapAction.点击墙壁的时候选中状态不对应该消失，因为通过UICamera.lastHit.collider 进入另外的函数处理了，这里不对状态进行管理
                        mobilePhoneTapAction(gesture);
                    }
                }
                //由四个点绘制一个矩形房间，正式环绕在墙壁外面的矩形墙壁
                if (drawRoomFourPointList.Count > 0)
                {
                    //当前不是绘图状态，不进行手势响应
                    if (WallCenterLineDrawScript.current.isProhibitGesture())
                    {
                        return;
                    }
                    // A non-empty drawRoomFourPointList means a four-point rectangle is pending.
                    // Any selection-mode tap completes it unless gestures are prohibited, in which
                    // case the method returns before the closing log.
                    ShareMethods.shareMethods.AddLogStrMessage("OnTap EndRectRoom");
                    DrawHouseImage.current.EndRectRoom();
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("OnTap end");
    }

    /// <summary>
    /// Phones route a single tap into the shared double-tap/long-press action at the tap position,
    /// passing false as its flag.
    /// </summary>
    void mobilePhoneTapAction(TapGesture gesture)
    {
        onDoubleTapAndLongPressActive(gesture.Position, false);
    }

    #region myNewJsonFuntion

    //别人读取数据成功以后调用，这个函数本来就是在正确加在数据之后调用，不用急着去掉调试信息，读取别人的数据的时候要找到读取的入口
    public void TapSelectRoom(RoomDto currentRoom)
    {
        // Selects a room after its data is loaded. It frames the camera on the room's live points
        // and colors its live walls green, using material color for ProviderVersion 1 and
        // UITexture color for 2. It records the floor object and currentClickRoomGUID, then sends
        // the type code, style ID and AIRoomID as JSON through CSencesController. A null room only
        // logs.
        if (currentRoom != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TapSelectRoom start ");
            List<RoomPointDto> TapSelectRoomPointList = new List<RoomPointDto>();
            if (currentRoom.PointGUIDList != null &&
                currentRoom.PointGUIDList.Count > 0)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TapSelectRoom 1 ");
                foreach (string PointGUIDItem in currentRoom.PointGUIDList)
                {
                    RoomPointDto RoomPointItem = ShareMethods.GetPointDataByGUID(PointGUIDItem);
                    if (RoomPointItem == null) continue;
                    if (RoomPointItem.DeleteStatus != (int)DeleteStatusType.Deleted)
                    {
                        TapSelectRoomPointList.Add(RoomPointItem);
                    }
                }
                // currentRoomChooseNumber is set only when the room lists points. The camera gets
                // the filtered list, which is empty if every listed point is missing or deleted.
                currentRoomChooseNumber = 1;
                cHouse3D_Set3DCam.SetCameraTargetPosition(TapSelectRoomPointList, 2800);
            }
            if (currentRoom.WallGUIDList != null &&
                currentRoom.WallGUIDList.Count > 0)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TapSelectRoom 2 ");
                foreach (string WallGUIDItem in currentRoom.WallGUIDList)
                {
                    RoomWallDto RoomWallItem = ShareMethods.GetWallDataByGUID(WallGUIDItem);
                    if (RoomWallItem == null) continue;
                    if (RoomWallItem.DeleteStatus != (int)DeleteStatusType.Deleted)
                    {
                        GameObject WallGOdj = ShareMethods.GetWallGObj(RoomWallItem);
                        if (WallGOdj != null)
                        {
                            if (ShareMethods.currentProgramData.ProviderVersion == 1)
                            {
                                WallGOdj.GetComponent<Renderer>().material.color = Color.green;
                            }
                            else if (ShareMethods.currentProgramData.ProviderVersion == 2)
                            {
                                WallGOdj.transform.GetComponent<UITexture>().color = Color.green;
                            }
                        }
                    }
                }
            }
            currentChooseFloor = ShareMethods.GetFloorGObj(currentRoom.gUID);

            ShareMethods.currentClickRoomGUID = currentRoom.gUID;

            OntapRoomJson redata = new OntapRoomJson();
            redata.RoomType = currentRoom.romeTypeCode;
            redata.StyleID = currentRoom.roomStyleID.ToString();
            redata.AIRoomID = currentRoom.AIRoomID;
            string re = JsonMapper.ToJson(redata);
            CSencesController.Instance.returnRoomStyleAndTypeID3DTOIOS(re);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TapSelectRoom end ");
    }
    #endregion
}

/*
 * Handles one-finger and two-finger drag gestures in the 2D room editor, and several wall edits.
 * OnDrag and OnDoubleDrag filter out drags that touch UI, are too short, or happen while the
 * editor is locked or paused. Each remaining phase goes to MyDragBegin/MyDragMove/MyDragEnd plus
 * the accurate-draw handlers when ProviderType is 2, or to WallCenterLineDrawScript otherwise. The
 * drag methods pan houseParent, move the follow object while drawing, and rotate the facsimile,
 * sharing curDragType, isDoubleDrag, isMove and facsimileAngle between calls. The wall edits set
 * DeleteStatus or State to 1, deactivate the matching objects and pass the affected walls to
 * DrawHouseImage.ReloadAllWall; SplitWall reuses SplitDeleteWall and then inserts a midpoint.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Newtonsoft.Json;
using System.Linq;
using UnityEngine.UI;

public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// 鼠标或单指拖拽
    /// </summary>
    /// <param name="gesture"></param>
    void OnDrag(DragGesture gesture)
    {
        // curDragType is 0 when no drag is in progress, 1 when the drag began over UI, and 2 when
        // the scene owns the drag. A drag already at 2 is not blocked here, so the plan keeps
        // panning when the pointer passes over UI.
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()&&curDragType!=2)
        {
            if(gesture.Phase== ContinuousGesturePhase.Ended)
                curDragType = 0;
            else
                curDragType = 1;
            return;
        }
        // Updates in the first 0.05 seconds are dropped; this return also skips the curDragType
        // bookkeeping below.
        if (gesture.ElapsedTime < 0.05f) return;
        // A drag that began over UI stays ignored for its whole life, even after the pointer
        // leaves the UI; only its Ended phase clears the flag.
        if (curDragType == 1)
        {
            if (gesture.Phase == ContinuousGesturePhase.Ended)
                curDragType = 0;
            return;
        }
        // Only drags that pass the UI and timing checks reach this point and are marked 2.
        curDragType = 2;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag start");
        if (AccurateDrawRoom.current.isHelp)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag 1");
            return;
        }
        // No editing while Unity is paused, or while the 3D door/window/hole editor is shown
        // without the wall mark editor.
        if (ShareMethods.shareMethods.isPauseUnity || (AccurateDrawShareMathods.current.showEditDoorWinHole3D && !AccurateDrawShareMathods.current.showEditWallMark3D))
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag 2");
        if (CSencesController.Instance.IsLock2Dand3D)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag 3");
        // Skips the drag when user control is off or when isLinmoDrag or isDragCameraLocation is
        // set.
        if (!IsUserCntrol || isLinmoDrag || isDragCameraLocation)
        { 
            return; 
        }
        
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag 4");
        // 判断当前手势阶段是否为开始
        if (gesture.Phase == ContinuousGesturePhase.Started && !isDoubleDrag)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag 5");
            // ProviderType 2 runs this class's finger-1 handlers and the accurate-draw handlers.
            // Any other value hands the drag to WallCenterLineDrawScript. All three phase branches
            // are skipped while isDoubleDrag is set, so one-finger events during a two-finger pan
            // do nothing.
            if (ShareMethods.currentProgramData.ProviderType == 2)
            {
                MyDragBegin(1, gesture.Position);
                AccurateDrawShareMathods.current.accurateDrawOnDragBegin(gesture);
            }
            else
            {
                WallCenterLineDrawScript.current.wallCenterOnDragBegin(gesture);
            }
        }
        else if (gesture.Phase == ContinuousGesturePhase.Updated && !isDoubleDrag)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag 6");
            if (ShareMethods.currentProgramData.ProviderType == 2)
            {
                MyDragMove(1, gesture.Position, gesture.DeltaMove);
                AccurateDrawShareMathods.current.accurateDrawOnDragUpdate(gesture);
            }
            else
            {
                WallCenterLineDrawScript.current.wallCenterOnDragUpdate(gesture);
            }
        }
        else if (gesture.Phase == ContinuousGesturePhase.Ended && !isDoubleDrag)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag 7");
            if (ShareMethods.currentProgramData.ProviderType == 2)
            {
                MyDragEnd(1, gesture.Position);
                AccurateDrawShareMathods.current.accurateDrawOnDragEnd(gesture);
            }
            else
            {
                WallCenterLineDrawScript.current.wallCenterOnDragEnd(gesture);
            }

        }
        // Every Ended phase that reaches here resets the state, including one that arrives during
        // a two-finger drag.
        if (gesture.Phase == ContinuousGesturePhase.Ended)
        { 
            curDragType = 0;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag end");
    }
    /// <summary>
    /// 多指移动
    /// </summary>
    /// <param name="gesture"></param>
    void OnDoubleDrag(DragGesture gesture)
    {
        // Same 0.05-second filter as OnDrag; a two-finger drag is also ignored during fast load.
        if (gesture.ElapsedTime < 0.05f) return;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleDrag start");
        if (FastLoadShowRoom.current.isFastLoad)
        {
            return;
        }
        if (gesture.Phase == ContinuousGesturePhase.Started)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleDrag 1");
            // At the start of a two-finger drag, DrawLineTo2D.OnDragMoveEnd is called with finger
            // index 1 and the current position.
            DrawLineTo2D.current.OnDragMoveEnd(1, gesture.Position);
        }
        else if (gesture.Phase == ContinuousGesturePhase.Updated)
        {
            // The pan begins on the first Updated phase, not on Started. Setting isDoubleDrag here
            // routes later updates to MyDragMove and blocks OnDrag's phase branches until Ended
            // clears it.
            if (isDoubleDrag)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleDrag 2");
                MyDragMove(2, gesture.Position, gesture.DeltaMove);
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleDrag 3");
                isDoubleDrag = true;
                MyDragBegin(2, gesture.Position);
            }
        }
        else if (gesture.Phase == ContinuousGesturePhase.Ended)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleDrag 4");
            MyDragEnd(2, gesture.Position);
            isDoubleDrag = false;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleDrag end");
    }
    /// <summary>
    /// 拖拽开始
    /// </summary>
    /// <param name="fingerIndex"></param>
    /// <param name="fingerPos"></param>
    public void MyDragBegin(int fingerIndex, Vector2 fingerPos)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragBegin strat");
        // Calls fnTwoClickCloseIOSUI("2") only when none of these modes is active: facsimile, fast
        // load, room drawing, product group adding, cloud light setting or forced wall length.
        if (!facsimileStart && !FastLoadShowRoom.current.isFastLoad && !isDrawRoom && !ShareMethods.shareMethods.isAddProductGroup && !CHouse3D.cHouse3D.isSetCloudLight && AccurateDrawShareMathods.current.isForceSetwalllength == false)
        {
            CSencesController.Instance.fnTwoClickCloseIOSUI("2");
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragBegin 1");
        // A two-finger drag records its start point and sets isMove. That blocks MyDragMove's
        // drawing branch until MyDragEnd clears it.
        if (fingerIndex == 2)
        {
            mouseLastPoint = new Vector3(fingerPos.x, fingerPos.y, 0);
            isMove = true;
        }
        // The pointer is ray-cast into the handle's parent space, and facsimileAngle stores the
        // line angle minus the handle's current rotation. Example: pointer angle 30 and handle
        // rotation 10 give an offset of 20. If the ray misses, v2 stays the zero vector.
        if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.name.Contains("RotateFacsimile"))
        {
            Vector2 v1 = new Vector2(GlobalObject.RotateFacsimile.transform.localPosition.x, GlobalObject.RotateFacsimile.transform.localPosition.y);
            Vector3 v2 = new Vector3();
            Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))

            {
                v2 = GlobalObject.RotateFacsimile.transform.parent.transform.InverseTransformPoint(hit.point);
            }
            facsimileAngle = shareMathD.anglefromLine(new Vector2(v2.x, v2.y), v1) - GlobalObject.RotateFacsimile.transform.localEulerAngles.z;
        }
        // Orbiting of the 3D camera is switched off when a drag begins.
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(false);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragBegin end");
    }
    /// <summary>
    /// 拖拽中
    /// </summary>
    /// <param name="fingerIndex"></param>
    /// <param name="fingerPos"></param>
    public void MyDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove strat");
        // Nothing moves while pinching, moving a product, in 3D, or while a wall or point is being
        // dragged.
        if (isPinch || ShareMethods.isMoveProduct || ShareMethods.is3D || ShareMethods.isDragWallandPoint)
        {
            return;
        }
        if (fingerIndex == 2)//平移
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove 1");
            // A two-finger pan needs the last UI hit to be the background, a "_myFloor" collider
            // or a boDaXianFenQu-tagged collider, and isOutBGBorder must allow it at the current
            // scale.
            if (UICamera.lastHit.collider != null)
            {
                if (UICamera.lastHit.collider.name.Contains("BG") || UICamera.lastHit.collider.name.Contains("_myFloor") || UICamera.lastHit.collider.CompareTag("boDaXianFenQu"))
                {
                    if (isOutBGBorder(houseParent.transform.localScale.x, true))
                    {
                        // The screen delta is divided by ScreenWidthScale before it is added.
                        // Example: delta (20, 0) with scale 2 moves the plan 10 units on x.
                        Vector3 pos = houseParent.transform.localPosition + new Vector3(delta.x, delta.y, 0) / CHouse2D.cHouse2D.ScreenWidthScale;
                        houseParent.transform.localPosition = pos;
                        isMove = true;
                    }
                }
            }

        }
        else if (fingerIndex == 1)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove 2");
            // Drawing is skipped while isMove is true, for example after a pan.
            if (!isMove)
            {
                if (isDrawRoom)
                {
                    // While drawing a room, the follow object is placed at the world point under
                    // the mouse, then checked for overlap and horizontal or vertical alignment.
                    Vector3 mousePosition = Input.mousePosition;
                    Vector3 objPosition = GlobalObject.camera2D.ScreenToWorldPoint(mousePosition);
                    followMouseGObj.transform.position = objPosition;//跟随鼠标绘制
                    CheckPointOverlapAndHorizontalAndVertical();
                }
                else if (isDrawRectRoom)
                {
                    DrawHouseImage.current.UpDateRectRoom();
                }
            }
        }
        // This one-finger pan is separate from the drawing branch above, so one call can move the
        // follow object and then pan. After a pan, isMove stays true and later moves skip drawing
        // until MyDragEnd. A floor hit does not pan while cloud light is being set.
        if (!isDrawRectRoom && !isDragFurniture && fingerIndex == 1)//平移
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove 3");
            if (UICamera.lastHit.collider != null)
            {
                if (UICamera.lastHit.collider.name.Contains("BG") || UICamera.lastHit.collider.name.Contains("_myFloor"))
                {
                    if (UICamera.lastHit.collider.name.Contains("_myFloor") && CHouse3D.cHouse3D.isSetCloudLight)
                    { }
                    else
                    {
                        if (isOutBGBorder(houseParent.transform.localScale.x, true))
                        {
                            Vector3 mousePosition = new Vector3(fingerPos.x, fingerPos.y, 0);
                            Vector3 pos = houseParent.transform.localPosition + new Vector3(delta.x, delta.y, 0) / CHouse2D.cHouse2D.ScreenWidthScale;
                            houseParent.transform.localPosition = pos;
                            // mouseLastPoint keeps the last panned finger position, as MyDragBegin
                            // does for two fingers.
                            mouseLastPoint = new Vector3(fingerPos.x, fingerPos.y, 0);
                            isMove = true;
                        }
                    }
                }
            }
        }

        // Rotation equals the current pointer angle minus the offset stored in MyDragBegin, so the
        // facsimile turns by the same amount as the pointer. In the earlier example, a pointer at
        // 50 gives 30. The angle is applied to the handle and the texture, and stored in the
        // layout diagram data.
        if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.name.Contains("RotateFacsimile"))
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove 4");
            Vector2 v1 = new Vector2(GlobalObject.RotateFacsimile.transform.localPosition.x, GlobalObject.RotateFacsimile.transform.localPosition.y);
            Vector3 v2 = new Vector3();
            Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))

            {
                v2 = GlobalObject.RotateFacsimile.transform.parent.transform.InverseTransformPoint(hit.point);
            }
            float angle = shareMathD.anglefromLine(new Vector2(v2.x, v2.y), v1) - facsimileAngle;
            GlobalObject.RotateFacsimile.transform.localEulerAngles = new Vector3(0, 0, angle);
            GlobalObject.facsimileTexture.transform.localEulerAngles = new Vector3(0, 0, angle);
            ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.angle = angle;

        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove end");

    }
    /// <summary>
    /// 拖拽结束
    /// </summary>
    /// <param name="fingerIndex"></param>
    /// <param name="fingerPos"></param>
    public void MyDragEnd(int fingerIndex, Vector2 fingerPos)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragEnd start");
        // While pinching, it returns before isMove is cleared.
        if (isPinch)
        {
            return;
        }
        // Removes the follow object and line if a point or wall was being moved.
        if (isMovePointOrWall)
        {
            RemoveFollowMouseGObjAndLine();
        }
        isMove = false;
        // Reports the release with _2DTestProID and the position, with y flipped to a top-left
        // origin. Example: height 1080 and y 200 are sent as 880. On iOS it returns first, so
        // isCreate stays set.
        if (isCreate)
        {
            if (ShareMethods.CheckPlatformIsiOS()) return;
            CSencesController.Instance.fnUserReleaseEvent2D(_2DTestProID + "_" + fingerPos.x + "_" + (Screen.height - fingerPos.y));
            isCreate = false;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragEnd end");
    }
    /// <summary>
    /// 删除比例尺的墙
    /// </summary>
    public void DeleteBiLiChiWall()
    {
        ShareMethods.shareMethods.AddLogStrMessage("DeleteBiLiChiWall  start");
        // Takes whichever wall is last in WallList; an empty list throws. The wall is deleted with
        // no undo entry but with a wall reload, and _lastPoint is then cleared.
        GameObject deleteWall = ShareMethods.GetWallGObj(ShareMethods.currentProgramData.WallList[ShareMethods.currentProgramData.WallList.Count - 1]);
        DeleteWall(deleteWall, false, true);
        _lastPoint = null;
        ShareMethods.shareMethods.AddLogStrMessage("DeleteBiLiChiWall  end");
    }
    /// <summary>
    /// undo绘制时
    /// </summary>
    public void undoDrawPoint(RoomPointDto cPoint)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("undoDrawPoint start");
        // _lastPoint becomes cPoint; null clears it. Suggested closing points are removed only if
        // ClosePaths exists.
        if (cPoint != null)
        {
            _lastPoint = cPoint;
        }
        else
        {
            _lastPoint = null;
        }
        if (DrawHouseImage.current.ClosePaths != null)
        {
            CustomDrawCreateObj.instance.clearSuggestionClosingPoints(DrawHouseImage.current.ClosePaths);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("undoDrawPoint end");
    }
    /// <summary>
    /// 进行墙面厚度设置
    /// </summary>
    public void ChangeWallThickness(float value, bool isInsertUndoAndRedo)
    {
        // Needs a selected wall; it looks up the wall data by the object's name.
        if (currentChooseWall == null) return;
        RoomWallDto wall = ShareMethods.GetWallDataByGUID(currentChooseWall.name);
        // The undo entry is recorded before the thickness changes.
        if (isInsertUndoAndRedo)
        {
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.ChangeThickness, null, wall, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
        }
        // The thickness changes only when the stored value is above 0 and below 500; the new value
        // is divided by 10. Example: 240 becomes 24. The wall is reloaded either way, and a null
        // wall is passed in the list as null.
        if (wall != null && wall.thickness > 0 && wall.thickness < 500)
        {
            wall.thickness = value / 10;
        }
        List<RoomWallDto> wallList = new List<RoomWallDto>();
        wallList.Add(wall);
        DrawHouseImage.current.ReloadAllWall(true, true, wallList);
    }
    /// <summary>
    /// 删除墙面
    /// </summary>
    public void DeleteWall(GameObject deleteWall, bool isInsertUndoAndRedo, bool reloadAllWall)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteWall start");
        if (deleteWall == null)
        {
            return;
        }
        List<RoomWallDto> deletewallList = new List<RoomWallDto>();
        ShareMethods.shareMethods.AddLogStrMessage("DeleteWall 删除墙面 start deleteWall.name= " + deleteWall.name);
        // Deleting a wall ends room-drawing mode. The highlighted origin point gets the "hei"
        // sprite and the stored size back.
        isDrawRoom = false;
        if (gaOrigenPoint != null)
        {
            UISprite us = gaOrigenPoint.GetComponent<UISprite>();
            us.spriteName = "hei";
            us.width = (int)vecSpriteSize.x;
            us.height = (int)vecSpriteSize.y;
            gaOrigenPoint = null;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteWall 1");
        // Room point markers are hidden before the data is changed.
        ShareMethods.showOrHidden2DRoomPoint(false);
        RoomWallDto wall = ShareMethods.GetWallDataByGUID(deleteWall.name);
        // The looked-up wall is added to the reload list even when it is null.
        deletewallList.Add(wall);
        if (wall != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteWall 2");
            if (isInsertUndoAndRedo)
            {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.DeleteWall, null, wall, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
            }
            RoomPointDto point1 = null;
            RoomPointDto point2 = null;
            ShareMethods.GetWallBeginAndEndPoint(wall, out point1, out point2);
            //判断两点是否被引用
            List<RoomPointDto> pointList1 = null;
            List<RoomPointDto> pointList2 = null;
            // For each end point, a list with exactly one entry gets the point hidden and marked
            // deleted; other counts keep it. Only the first end point also clears _lastPoint.
            ShareMethods.GetDragPointObtainOtherPoint(point1, out pointList1);
            ShareMethods.GetDragPointObtainOtherPoint(point2, out pointList2);
            if (pointList1.Count == 1)
            {
                GameObject pointGObj = ShareMethods.GetPointGObj(point1);
                if (pointGObj != null)
                {
                    pointGObj.SetActive(false);
                }
                point1.DeleteStatus = 1;
                _lastPoint = null;
            }
            if (pointList2.Count == 1)
            {
                GameObject pointGObj = ShareMethods.GetPointGObj(point2);
                if (pointGObj != null)
                {
                    pointGObj.SetActive(false);
                }
                point2.DeleteStatus = 1;
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteWall 3");
            //删除墙体
            GameObject wallObj = ShareMethods.GetWallGObj(wall);
            if (wallObj != null)
            {
                wallObj.SetActive(false);
            }
            // The wall stays in WallList and is only marked with DeleteStatus 1 and deactivated.
            wall.DeleteStatus = 1;
            ShareMethods.shareMethods.AddLogStrMessage("DeleteWall 删除墙面 隐藏完");
            //删除装饰屋物体
            foreach (RoomProductDto pro in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                // A product matches when its wallGUID contains the wall's gUID as a substring; its
                // 3D object is found by gUID plus "_3D".
                if (pro.wallGUID != null && pro.wallGUID.Contains(wall.gUID))
                {
                    pro.DeleteStatus = 1;
                    GameObject obj = ShareMethods.GetProduct3DGObj(pro.gUID + "_3D");
                    if (obj != null)
                    {
                        obj.SetActive(false);
                    }
                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteWall 4");
            //删除照片墙
            foreach (HouseUsedCustomImage photoImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                // Already-removed images are skipped. Every match gets State 1, but only JuZhong
                // images have an object to hide, found by gUID.
                if (photoImage.State == 1) continue;
                if (photoImage.WallGUID == wall.gUID)
                {
                    photoImage.State = 1;
                    if (photoImage.ShowType == CustomImageType.JuZhong)
                    {
                        if (GameObject.Find(photoImage.gUID) != null)
                        {
                            GameObject imageObj = GameObject.Find(photoImage.gUID);
                            if (imageObj != null)
                            {
                                imageObj.SetActive(false);
                            }
                        }
                    }
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("DeleteWall 删除墙面 照片墙");
            //删除踢脚线和顶线
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteWall 5");
            GameObject tiJiaoXian = null;
            GameObject dingXian = null;
            // Skirting and top lines are fetched and hidden for side "a" and side "b".
            ShareMethods.GetWallTiJiaoXianAndDingXian(wall.gUID, "a", out tiJiaoXian, out dingXian);
            if (tiJiaoXian != null)
            {
                tiJiaoXian.SetActive(false);
            }
            if (dingXian != null)
            {
                dingXian.SetActive(false);
            }
            ShareMethods.GetWallTiJiaoXianAndDingXian(wall.gUID, "b", out tiJiaoXian, out dingXian);
            if (tiJiaoXian != null)
            {
                tiJiaoXian.SetActive(false);
            }
            if (dingXian != null)
            {
                dingXian.SetActive(false);
            }
            ShareMethods.shareMethods.AddLogStrMessage("DeleteWall 删除墙面 踢脚线顶线");
            // Each waist line is marked deleted, and both its object and its wall texture object
            // are deactivated.
            if (wall.YaoXianList != null && wall.YaoXianList.Count > 0)
            {
                foreach (YaoXianDto yaoXian in wall.YaoXianList)
                {
                    yaoXian.DeleteStatus = 1;
                    RoomWallDto wallTemp = ShareMethods.GetWallDataByGUID(yaoXian.WallGUID);
                    GameObject yaoxianObj = ShareMethods.GetProduct3DGObj(yaoXian.GUID);
                    GameObject yaoxianWallTexObj = ShareMethods.GetProduct3DGObj(yaoXian.WallTex.GUID);
                    if (yaoxianObj != null)
                    {
                        yaoxianObj.SetActive(false);
                    }
                    if (yaoxianWallTexObj != null)
                    {
                        yaoxianWallTexObj.SetActive(false);
                    }
                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteWall 6");
            //删除选中框和涂色图片
            GlobalObject.wall_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
            GlobalObject.wallChooseState.transform.localPosition = new Vector3(100000, 0, 0);
        }
        ShareMethods.shareMethods.AddLogStrMessage("DeleteWall end");
        // The selection is cleared even when no wall data was found; the reload happens only when
        // reloadAllWall is set.
        currentChooseWall = null;
        if (reloadAllWall)
        {
            DrawHouseImage.current.ReloadAllWall(true, true, deletewallList);
        }

        ShareMethods.shareMethods.AddLogStrMessage("DeleteWall end 222222");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteWall end");

        // The drawing help message is refreshed after every call that gets past the null check.
        setDrawWallHelpMessage();
    }
    /// <summary>
    /// 微调处理
    /// </summary>
    /// <param name="changetype"></param>
    public void OnClickFineTuning(string changetype)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnClickFineTuning start");
        // isFineTuningWallAndPoint chooses between the selected wall and the selected point.
        if (isFineTuningWallAndPoint)
        {
            FineTuningWall(currentChooseWall, changetype);
        }
        else
        {
            FineTuningPoint(currentChoosePoint, changetype);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnClickFineTuning end");
    }

    public void FineTuningWall(GameObject fineTuningWall, string fineTuningType)
    {
        if (fineTuningWall != null)
        {
            // Each fine-tune click runs as a full drag on DragPoingOrWall: begin at the default
            // position with the flag true, move by fineTuningType, then end.
            DragPoingOrWall.current.OnDragBeing(fineTuningWall, default(Vector2), true);
            DragPoingOrWall.current.MoveFineTuningWall(fineTuningType);
            DragPoingOrWall.current.OnDragEnd(default(Vector2), true);
        }
    }

    public void FineTuningPoint(GameObject fineTuningPoint, string fineTuningType)
    {
        if (fineTuningPoint != null)
        {
            // Same begin/move/end sequence as FineTuningWall, but for a point.
            DragPoingOrWall.current.OnDragBeing(fineTuningPoint, default(Vector2), true);
            DragPoingOrWall.current.MoveFineTuningPoint(fineTuningType);
            DragPoingOrWall.current.OnDragEnd(default(Vector2), true);
        }
    }


    /// <summary>
    /// 切分墙壁删除墙
    /// </summary>
    /// <param name="_wall"></param>
    public void SplitDeleteWall(RoomWallDto _wall)
    {
        ShareMethods.shareMethods.AddLogStrMessage("SplitDeleteWall begin ");
        // Unlike DeleteWall, this does not touch end points, photo images, undo or the wall
        // reload; SplitWall does the reload.
        GameObject deleteWall = ShareMethods.GetWallGObj(_wall);
        if (deleteWall != null)
        {
            deleteWall.SetActive(false);
        }
        //删除腰线
        foreach (YaoXianDto yaoxian in _wall.YaoXianList)
        {
            DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(yaoxian);
        }
        _wall.DeleteStatus = 1;
        ShareMethods.shareMethods.AddLogStrMessage("SplitDeleteWall del gua jian ");
        //删除装饰屋物体
        foreach (RoomProductDto pro in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            // Null entries are skipped. The 3D object is found by gUID alone, with no "_3D"
            // suffix.
            if (pro == null)
                continue;
            if (pro.wallGUID != null && pro.wallGUID.Contains(_wall.gUID))
            {
                pro.DeleteStatus = 1;
                GameObject obj = ShareMethods.GetProduct3DGObj(pro.gUID);
                if (obj != null)
                {
                    obj.SetActive(false);
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("SplitDeleteWall del gua jian end");
        //删除踢脚线顶线
        ShareMethods.shareMethods.AddLogStrMessage("SplitDeleteWall del ti jiao xian ding xian");
        GameObject tiJiaoXian = null;
        GameObject dingXian = null;
        // Hides the skirting and top lines on sides "a" and "b", the same way DeleteWall does.
        ShareMethods.GetWallTiJiaoXianAndDingXian(_wall.gUID, "a", out tiJiaoXian, out dingXian);
        if (tiJiaoXian != null)
        {
            tiJiaoXian.SetActive(false);
        }
        if (dingXian != null)
        {
            dingXian.SetActive(false);
        }
        ShareMethods.GetWallTiJiaoXianAndDingXian(_wall.gUID, "b", out tiJiaoXian, out dingXian);
        if (tiJiaoXian != null)
        {
            tiJiaoXian.SetActive(false);
        }
        if (dingXian != null)
        {
            dingXian.SetActive(false);
        }
        ShareMethods.shareMethods.AddLogStrMessage("SplitDeleteWall del ti jiao xian ding xian end");
    }
    /// <summary>
    /// 墙面切分
    /// </summary>
    public void SplitWall(GameObject splitWall, bool isInsertUndoAndRedo)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SplitWall start");
        if (splitWall == null)
        {
            return;
        }
        //隐藏墙面
        List<RoomWallDto> splitWallList = new List<RoomWallDto>();
        RoomWallDto wall = ShareMethods.GetWallDataByGUID(splitWall.name);
        if (wall != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SplitWall 1");
            splitWallList.Add(wall);
            RoomPointDto oldPoint1 = null;
            RoomPointDto oldPoint2 = null;
            ShareMethods.GetWallBeginAndEndPoint(wall, out oldPoint1, out oldPoint2);
            // Only the first end point is checked; returning here also skips the reload at the
            // end.
            if (oldPoint1 == null)
            {
                return;
            }
            // The old wall is removed before the midpoint is inserted.
            SplitDeleteWall(wall);
            RoomPointDto pointcenter = null;
            //墙面中间添加对象
            for (int i = 0; i < ShareMethods.currentProgramData.PointList.Count; i++)
            {
                if (ShareMethods.currentProgramData.PointList[i].DeleteStatus == 1)
                    continue;
                if (oldPoint1.gUID == ShareMethods.currentProgramData.PointList[i].gUID)
                {
                    Vector2 startPoint = new Vector2((float)oldPoint1.x, (float)oldPoint1.y);
                    Vector2 endPoint = new Vector2((float)oldPoint2.x, (float)oldPoint2.y);
                    // Moving half the distance toward the end point gives the midpoint. Example:
                    // (0,0) to (400,0) gives (200,0).
                    Vector2 centerPoint = Vector2.MoveTowards(startPoint, endPoint, Vector2.Distance(startPoint, endPoint) / 2f);
                    pointcenter = DrawHouseImage.current.AddCenterPointByVector3(new Vector3(centerPoint.x, centerPoint.y, 0), i, oldPoint1, oldPoint2, false);
                    break;
                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SplitWall 2");
            List<RoomWallDto> wallList1 = null;
            List<RoomWallDto> wallList2 = null;
            // The walls at the new point are added to the reload list and take the old wall's
            // thickness, so both halves match it.
            ShareMethods.GetWallsByPoint(pointcenter, out wallList1, out wallList2);
            splitWallList.AddRange(wallList1);
            splitWallList.AddRange(wallList2);
            foreach (RoomWallDto w in wallList1)
            {
                w.thickness = wall.thickness;
            }
            foreach (RoomWallDto w in wallList2)
            {
                w.thickness = wall.thickness;
            }
            if (isInsertUndoAndRedo)
            {
                // The undo entry stores the new centre point and the old wall; it is recorded
                // after the split.
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.SplitWall, pointcenter, wall, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
            }
            //删除选中框和涂色图片
            GlobalObject.wall_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
            GlobalObject.wallChooseState.transform.localPosition = new Vector3(100000, 0, 0);
        }
        // Reloads the old wall together with its new halves; if no wall data was found, the list
        // is empty.
        DrawHouseImage.current.ReloadAllWall(true, true, splitWallList);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SplitWall end");
    }
}

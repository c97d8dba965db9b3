/*
 * Switches the planner from the 2D drawing view into 3D and builds the 3D scene, either for one
 * selected room or, when no room is given, for every room in the drawing engine's result. On a
 * first (non-relation) call it tears down 2D state, turns on the 3D and roaming cameras and
 * scripts, and moves gesture recognizers from this object onto the cHouse3D object. It then
 * creates walls, floors, ceilings and their textures, wall and floor marks, and the camera target.
 * For a single room it also settles which products belong to the room and creates or reparents
 * their 3D objects, doors, windows, holes, custom images and skirting. Most sub-steps are awaited
 * in order, while door, window and hole downloads run as separate coroutines. For provider type 1
 * it finally starts itself again, with isRelationRoom set, for neighbouring rooms reached through
 * bay-corner windows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BrareNia;
using BrareNia.Attachment;
using System.Runtime.InteropServices;
public partial class DrawRoomScript : MonoBehaviour {

    /// <summary>
    /// A null currentRoom means all rooms of drawingEnginee.Result are built; isRelationRoom true
    /// marks a nested run for a neighbouring room, which skips the 2D teardown, the click-room
    /// update, camera targeting and further recursion.
    /// </summary>
    IEnumerator AccurateDrawGo3DByAsynchronous(GaiaRoom currentRoom, bool isRelationRoom)
    {
        ShareMethods.shareMethods.AddLogStrMessage("Go3DByAsynchronous");

        // Only the user-started run switches modes; relation runs are started from inside an outer
        // run, after 3D is already active.
        if (isRelationRoom == false)
        {
            AccurateDrawCreateGObj.current.clearCurMarkData();
            AccurateDrawCreateGObj.current.my2DfloorMarkWallDisplay();
            AccurateDrawCreateGObj.current.SetDoorMarkingLineDisplay();

            // This flag stays true while the scene is being built and is set back to false at the
            // very end of every run, relation runs included.
            DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram = true;
            //activate 3D
            CSencesController.Instance.fnUserClickMapGoto3D();
            GlobalObject.camera3D.gameObject.SetActive(true);

            CHouse2D_API.close2DScript();
            ShareMethods.open3DScript();
            ShareMethods.is3D = true;
            EndDrawRoom();
            EndRectDrawRoom();
            RemoveFollowMouseGObjAndLine();
            // The 2D camera is redirected into an off-screen render texture and disabled, while
            // the 3D camera's target texture is cleared so it draws to the screen.
            GlobalObject.camera2D.targetTexture = GlobalObject.newRenderTexture2D;
            GlobalObject.camera2D.GetComponent<Camera>().enabled = false;
            GlobalObject.cameraRoam.SetActive(true); //启用漫游相机脚本

            GlobalObject.camera3D.targetTexture = null;
            ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
            GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
            // The 2D undo history is discarded on entering 3D; the drawing engine's own undo and
            // redo stacks are cleared separately near the end of this method.
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.ClearUndoAndRedo();

            CHouse3D.cHouse3D.CancelDragEnabled_True();

            ShareMethods.Goto3DSetHouseCenterPoint(null);

            CHouse3D.cHouse3D.RefulshWall(false);

            // The ornament dictionary is emptied only on the first run, so relation runs add to
            // the same dictionary that the single-room branch later walks to refresh ornament
            // heights.
            ShareMethods.shareMethods.willDownloadedShiPin.Clear();
        }

        ShareMethods.shareMethods.AddLogStrMessage("Go3DByAsynchronous 22222");
        
        // This gesture swap runs on every call, relation runs included: recognizers on this
        // drawing object are switched off and those on the 3D house object switched on.
        foreach (DragRecognizer drag in this.gameObject.GetComponents<DragRecognizer>())
        {
            drag.enabled = false;
        }

        foreach (TapRecognizer tap in this.gameObject.GetComponents<TapRecognizer>())
        {
            tap.enabled = false;
        }

        foreach (LongPressRecognizer lp in this.gameObject.GetComponents<LongPressRecognizer>())
        {
            lp.enabled = false;
        }
        this.gameObject.GetComponent<PinchRecognizer>().enabled = false;

        GameObject cHouse3DGObj = cHouse3D.gameObject;
        foreach (TapRecognizer tap in cHouse3DGObj.GetComponents<TapRecognizer>())
        {
            tap.enabled = true;
            // Two taps on the 3D house count as a multi-tap only if they come within 0.3 seconds
            // of each other.
            tap.MaxDelayBetweenTaps = 0.300f;
        }

        foreach (DragRecognizer drag in cHouse3DGObj.GetComponents<DragRecognizer>())
        {
            drag.enabled = true;
        }
        foreach (LongPressRecognizer lp in cHouse3DGObj.GetComponents<LongPressRecognizer>())
        {
            lp.enabled = true;
        }
        foreach (PinchRecognizer pr in cHouse3DGObj.GetComponents<PinchRecognizer>())
        {
            pr.enabled = true;
        }

        ShareMethods.shareMethods.AddLogStrMessage("Go3DByAsynchronous 33333");

        // Lets one frame pass after the camera and script changes before any 3D geometry is
        // created.
        yield return 0;

        // A wall's 3D object is looked up before Create3DWall runs, so a wall that had no 3D
        // object before this run lands in this list and has its textures applied later by
        // SetAllWallTexture.
        List<RoomWallDto> setTexWall = new List<RoomWallDto>(); //记录创建失败的墙体，最后重新给墙绑定贴图

        if (currentRoom != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawGo3DByAsynchronous 创建3d地板和墙面" );
            if(isRelationRoom == false)
            {
                ShareMethods.currentClickRoomGUID = currentRoom.GUID;
            }
            
            foreach (GaiaWall wall in currentRoom.GetWalls())
            {

                // Walls that have no RoomWallDto are skipped entirely, so no 3D wall is created
                // for them either.
                RoomWallDto WallData = ShareMethods.GetWallDataByGUID(wall.GUID); //墙数据对象
                if(WallData != null)
                {
                    GameObject Wall3D = ShareMethods.GetWall3DGObj(WallData); //墙3D对象
                    AccurateDrawCreateGObj.current.Create3DWall(wall);
                    if (Wall3D == null)
                    {
                        setTexWall.Add(WallData);
                    }
                }
                
            }

            // isDiBan stays true when the room has no floor texture, or when the texture's product
            // is not of the defaultDiZhuanID sort; it is false only for that sort.
            bool isDiBan = true;
            RoomDto _room = ShareMethods.GetRoomDtoDataByGUID(currentRoom.GUID);
            if(_room.floorTextureID != null && _room.floorTextureID.Length > 0)
            {
                Products pro = CSencesController.Instance.fnGetProducts(_room.floorTextureID);
                if(pro.proSort == ProduceSortList.defaultDiZhuanID)
                {
                    isDiBan = false;
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawGo3DByAsynchronous 5");
            AccurateDrawCreateGObj.current.Create3DCeilAndFloor(currentRoom, isDiBan);

            // Waits for the end of the frame after the floor and ceiling are created, then awaits
            // texturing to completion before the ceiling partitions are refreshed.
            yield return new WaitForEndOfFrame();
            //设置地砖、天花的贴图
            yield return StartCoroutine(SetChoose3DCeilingFloorTexture(_room));

            // Every partition mesh is rebuilt, and the ceiling draw state is turned off only when
            // the room has at least one partition.
            if (_room.CeilingPartitionList != null)
            {
                foreach (CeilingPartitionDto model in _room.CeilingPartitionList)
                {
                    DrawCeilingPartition.current.RefreshCeilingPartitionMesh(model);
                }

                if (_room.CeilingPartitionList.Count > 0)
                {
                    DrawCeilingPartition.current.setCeilingOpenDrawState(false);
                }
            }
        }
        else
        {
            // All-rooms case: the same wall, floor, ceiling and partition steps run for each room,
            // with a frame wait and an awaited texturing pass per room.
            ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawGo3DByAsynchronous 6");
            //以防切换户型
            foreach (var gaiaRoom in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
            {

                foreach (GaiaWall wall in gaiaRoom.GetWalls())
                {

                    RoomWallDto WallData = ShareMethods.GetWallDataByGUID(wall.GUID); //墙数据对象
                    if (WallData != null)
                    {
                        GameObject Wall3D = ShareMethods.GetWall3DGObj(WallData); //墙3D对象
                        AccurateDrawCreateGObj.current.Create3DWall(wall);

                        if (Wall3D == null)
                        {
                            setTexWall.Add(WallData);
                        }
                    }
                }

                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3DByAsynchronous 7");

                bool isDiBan = true;
                RoomDto _room = ShareMethods.GetRoomDtoDataByGUID(gaiaRoom.GUID);
                if (_room.floorTextureID != null && _room.floorTextureID.Length > 0)
                {
                    Products pro = CSencesController.Instance.fnGetProducts(_room.floorTextureID);
                    if (pro.proSort == ProduceSortList.defaultDiZhuanID)
                    {
                        isDiBan = false;
                    }
                }
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3DByAsynchronous Create3DCeilAndFloor");
                AccurateDrawCreateGObj.current.Create3DCeilAndFloor(gaiaRoom, isDiBan);

                yield return new WaitForEndOfFrame();

                //设置地砖、天花的贴图
                yield return StartCoroutine(SetChoose3DCeilingFloorTexture(_room));

                if (_room.CeilingPartitionList != null)
                {
                    foreach (CeilingPartitionDto model in _room.CeilingPartitionList)
                    {
                        DrawCeilingPartition.current.RefreshCeilingPartitionMesh(model);
                    }

                    if (_room.CeilingPartitionList.Count > 0)
                    {
                        DrawCeilingPartition.current.setCeilingOpenDrawState(false);
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawGo3DByAsynchronous 9");

        // With provider type 2 the camera always targets the program's full point list; otherwise
        // only a first run targets the current room, so relation runs leave the camera where it
        // is.
        if (ShareMethods.currentProgramData.ProviderType == 2)
        {
            cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800);
        }
        else if(isRelationRoom == false)
        {

            // Each room point maps its Z to the DTO's y, flattening the 3D floor plane into 2D;
            // when there is no current room, an empty list is passed.
            List<RoomPointDto> currentRoomPoints = new List<RoomPointDto>();
            if(currentRoom != null && currentRoom.GetPoints() != null && currentRoom.GetPoints().Count > 0)
            {
                for (int k = 0; k < currentRoom.GetPoints().Count; k++)
                {
                    GaiaPoint cPoint = currentRoom.GetPoints()[k];
                    if(cPoint != null)
                    {
                        RoomPointDto psRoom = new RoomPointDto();
                        psRoom.gUID = cPoint.GUID;
                        psRoom.x = cPoint.X;
                        psRoom.y = cPoint.Z;
                        currentRoomPoints.Add(psRoom);
                    }
                }
            }
            drawRoomScript.cHouse3D_Set3DCam.SetCameraTargetPosition(currentRoomPoints, 2800);
        }
        
        ShareMethods.shareMethods.AddLogStrMessage("Go3D setTexWall");
        // Applies textures to the walls gathered in setTexWall, awaiting completion before marks
        // and products are created.
        yield return StartCoroutine(SetAllWallTexture(setTexWall)); //设置墙面的贴图

        ShareMethods.shareMethods.AddLogStrMessage("Go3D  如果选中一个房间 则只加载当前房间的产品");

        AccurateDrawCreateGObj.current.createFloorMark3DGobjByRoom(currentRoom); //创建当前房间的地标
        AccurateDrawCreateGObj.current.createWallMark3DGobjByRoom(currentRoom, true);

        if (ShareMethods.currentProgramData.ProviderType == 2)
        {
            AccurateDrawCreateGObj.current.createDoubleFaceAttachment3DGobjByRoom(currentRoom); //创建当前房间的双面附件
        }

        ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawGo3DByAsynchronous 创建所有房间的地标");
        // _currentRoomDto stays null in the all-rooms case, so the product, opening and
        // custom-image section below runs only for a single room, and the same null check later
        // blocks the relation recursion.
        RoomDto _currentRoomDto = null;
        if(currentRoom != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawGo3DByAsynchronous 如果是单个房间,创建房间中的家具等物体.");
            _currentRoomDto = ShareMethods.GetRoomDtoDataByGUID(currentRoom.GUID);

            // Any group whose RoomDtoGUID string contains this room's GUID pulls all of its
            // comma-separated product IDs into the room's product list without duplicates, and
            // points each product at this room; for example, Products "a,b" adds "a" and "b".
            foreach (HouseGroupProduct hGroup in ShareMethods.currentProgramData.groupProductList)
            {
                if (hGroup == null || hGroup.RoomDtoGUID == null)
                {
                    continue;
                }
                if (hGroup.RoomDtoGUID.Contains(_currentRoomDto.gUID))
                {
                    if (hGroup.Products != null && hGroup.Products.Split(',').Length > 0)
                    {
                        string[] groupPros = hGroup.Products.Split(',');

                        foreach (string pId in groupPros)
                        {
                            if (!_currentRoomDto.RoomProductDtoGUIDList.Contains(pId))
                            {
                                _currentRoomDto.RoomProductDtoGUIDList.Add(pId);
                            }

                            RoomProductDto rPro = ShareMethods.GetProductDataByGUID(pId);
                            if (rPro != null)
                            {
                                rPro.RoomDtoGuid = _currentRoomDto.gUID;
                            }
                            
                        }
                    }
                }
            }
            // Group levels are set up and awaited before products are walked, so the group nodes
            // looked up below can already exist.
            yield return StartCoroutine(setGroupLevel3D(false));

            ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawGo3DByAsynchronous 刷新及创建3d组的节点");

            // Deleted or null products are skipped. A product belongs to the room if its
            // RoomDtoGuid contains the room GUID, or if its wallGUID (longer than 5 characters)
            // has a part before the first '_' that is one of the room's walls; for example,
            // "W12_3" is checked as "W12".
            foreach (RoomProductDto proData in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (proData == null || proData.DeleteStatus == (int)DeleteStatuus.delete)
                {
                    continue;
                }
                bool contrainInRoom = false;

                if (proData.RoomDtoGuid != null && proData.RoomDtoGuid.Contains(_currentRoomDto.gUID))
                {
                    contrainInRoom = true;
                }

                if (proData.wallGUID != null && proData.wallGUID.Length > 5)
                {
                    string[] wallStrs = proData.wallGUID.Split('_');
                    if (_currentRoomDto.WallGUIDList.Contains (wallStrs[0]))
                    {
                        contrainInRoom = true;
                    }
                }

                if (contrainInRoom)
                {

                    if (!_currentRoomDto.RoomProductDtoGUIDList.Contains(proData.gUID))
                    {
                        _currentRoomDto.RoomProductDtoGUIDList.Add(proData.gUID);
                    }

                    // The position check below applies only to products that have a 2D object and
                    // belong to no group.
                    GameObject proObj2D = ShareMethods.GetProductGObj(proData.gUID);

                    if (proObj2D != null)
                    {
                        HouseGroupProduct parentGroup = null, LevelTopGroup = null;
                        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(proData.gUID, out parentGroup, out LevelTopGroup);
                        if (parentGroup == null)
                        {
                            // The product is briefly reparented to the house anchor so its local x
                            // and y can be read in anchor space as a 2D point, and then it is put
                            // back under its previous parent.
                            GameObject curProGroup2DObj = proObj2D.transform.parent.gameObject;
                            //检查 产品是否在该房间
                            proObj2D.transform.parent = GlobalObject.houseAnchor.transform;
                            Vector2 checkProPoint = new Vector2(proObj2D.transform.localPosition.x, proObj2D.transform.localPosition.y);

                            proObj2D.transform.parent = curProGroup2DObj.transform;

                            // When the point tests true against this room's walls, the product is
                            // moved to the first other live room whose test is false and removed
                            // from this room's list. In either case the continue skips the rest of
                            // the loop, so no 3D object is handled for it in this run.
                            if (ShareMethods.TriangleInPolygonOuter(_currentRoomDto.WallGUIDList, checkProPoint))
                            {
                                foreach (RoomDto rd in ShareMethods.currentProgramData.RoomList)
                                {
                                    if (rd == null || rd.DeleteStatus == (int)DeleteStatuus.delete || rd.gUID == _currentRoomDto.gUID)
                                    {
                                        continue;
                                    }

                                    if (ShareMethods.TriangleInPolygonOuter(rd.WallGUIDList, checkProPoint) == false)
                                    {
                                        proData.RoomDtoGuid = rd.gUID;
                                        if (!rd.RoomProductDtoGUIDList.Contains(proData.gUID))
                                        {
                                            rd.RoomProductDtoGUIDList.Add(proData.gUID);
                                        }
                                        if (_currentRoomDto.RoomProductDtoGUIDList.Contains(proData.gUID))
                                        {
                                            _currentRoomDto.RoomProductDtoGUIDList.Remove(proData.gUID);
                                        }
                                        break;
                                    }
                                }

                                continue;
                            }
                        }
                    }

                    //检查 产品是否在该房间 end

                    if (ShareMethods.shareMethods.CheckRoomProductIsPinHua(proData) == false)
                    {
                        ShareMethods.shareMethods.addProToUsed(proData.productID);
                    }

                    // A product that already has a 3D object is only moved if it belongs to a
                    // group; it is placed under that group's 3D node, and the node is created
                    // first if it is missing.
                    if (ShareMethods.GetProduct3DGObj(proData.gUID) != null)
                    {
                        GameObject curProObj = ShareMethods.GetProduct3DGObj(proData.gUID);
                        //饰品创建时并未挂到任何层级下面， 这里设置好父子关系后 再赋值产品的高度联动
                        HouseGroupProduct parentGroup = null, LevelTopGroup = null;
                        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(proData.gUID, out parentGroup, out LevelTopGroup);
                        if (parentGroup != null)
                        {
                            //检查是否有对应的组节点
                            if (ShareMethods.shareMethods.getGroupNodeObjIn3D(parentGroup.GUID) == null)
                            {
                                ShareMethods.shareMethods.addGroupParentNodeIn3D(parentGroup);
                            }

                            //产品的MeshUv版本才在在这里创建了父节点， 其相应的 下载完model后， 无法找到 父节点， 报错，所以这里做一次scale的还原
                            Vector3 cos = curProObj.transform.localScale;
                            GameObject cGroupNode = ShareMethods.shareMethods.getGroupNodeObjIn3D(parentGroup.GUID);
                            curProObj.transform.parent = cGroupNode.transform;
                            // The coordinate is stored as "x_z", e.g. "1500_300". Both parts and
                            // marginFloor are divided by exceptNum, and marginFloor becomes the
                            // local height.
                            string[] spos = proData.coordinate.Split('_');
                            curProObj.transform.localPosition = new Vector3(float.Parse(spos[0]) / ShareMethods.exceptNum, (float)proData.marginFloor / ShareMethods.exceptNum, float.Parse(spos[1]) / ShareMethods.exceptNum);

                            curProObj.transform.localScale = cos;

                            // Mirroring is applied after the position and scale have been set on
                            // the new parent.
                            ChangeProduct.Instance.MirrorOverturn(proData.FlipStatus, curProObj, true, false);
                        }
                    }
                    else
                    {
                        // With no 3D object yet, the first model of the catalogue product is made
                        // to match the saved ModelID and MakeupID before a loading box is created;
                        // this edits the Products object that fnGetProducts returned.
                        Products _Pro = CSencesController.Instance.fnGetProducts(proData.productID);
                        if (_Pro.ModelList.Count > 0)
                        {
                            // A saved model other than the first, and not "0", replaces slot 0. If
                            // the saved makeup is empty or "0" and the model has makeups, the
                            // model's first makeup ID is adopted and its list is kept. Otherwise
                            // the list is replaced by the single saved makeup.
                            if (_Pro.ModelList[0].ID != proData.ModelID && proData.ModelID != "0")
                            {
                                ProductModels _ProModel = CSencesController.Instance.fnGetProductModels(proData.ModelID);
                                bool _isAddMakeup = true;
                                if ((proData.MakeupID == null || proData.MakeupID == "0"))
                                {
                                    if (_ProModel.ModelMakeUPList.Count > 0)
                                    {
                                        _isAddMakeup = false;
                                        proData.MakeupID = _ProModel.ModelMakeUPList[0].ID;
                                    }
                                }

                                if (_isAddMakeup)
                                {
                                    _ProModel.ModelMakeUPList = new List<ProductModelTextures>();
                                    _ProModel.ModelMakeUPList.Add(CSencesController.Instance.fnGetProductModelTextures(proData.MakeupID));
                                }

                                _Pro.ModelList[0] = _ProModel;
                            }

                            else if (_Pro.ModelList[0].ModelMakeUPList.Count > 0)
                            {
                                // The model is already the first one: if its first makeup differs
                                // from a saved makeup that is not "0", the makeup list is replaced
                                // by the saved one.
                                if (_Pro.ModelList[0].ModelMakeUPList[0].ID != proData.MakeupID && proData.MakeupID != "0")
                                {
                                    _Pro.ModelList[0].ModelMakeUPList.Clear();
                                    _Pro.ModelList[0].ModelMakeUPList.Add(CSencesController.Instance.fnGetProductModelTextures(proData.MakeupID));
                                }
                            }
                        }

                        // Ornament products are recorded once per product GUID so their heights
                        // can be refreshed after the room is built.
                        if(_Pro.proSort == ProduceSortList.defaultShiPinID && !ShareMethods.shareMethods.willDownloadedShiPin.ContainsKey(proData.gUID))
                        {
                            ShareMethods.shareMethods.willDownloadedShiPin.Add(proData.gUID, _Pro);
                        }

                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn3D(proData, _Pro);
                    }

                }
            }


            // Doors, windows and holes are created wall by wall for all walls of the current room.
            List<RoomWallDto> curRoomAllWalls = ShareMethods.shareMethods.getCurrentRoomAllWallData(_currentRoomDto);

            ShareMethods.shareMethods.AddLogStrMessage("Go3D  create 3D door win");
            //房间窗体
            if (curRoomAllWalls != null)
            {

                for (int i = 0; i < curRoomAllWalls.Count; i++)
                {

                    if (curRoomAllWalls[i].WallDoorList != null && curRoomAllWalls[i].WallDoorList.Count > 0)
                    {
                        for (int j = 0; j < curRoomAllWalls[i].WallDoorList.Count; j++)
                        {

                            RoomWallDoorDto data = curRoomAllWalls[i].WallDoorList[j];
                            if (data == null || data.DeleteStatus == (int)DeleteStatuus.delete)
                            {
                                continue;
                            }

                            // Go3DIsCreateDoorWin is a field, so it deduplicates across walls and
                            // across runs. Each GUID is recorded before anything is created, so it
                            // is not retried later even when nothing was created this time.
                            if (Go3DIsCreateDoorWin.Contains(data.gUID))
                            {
                                continue;
                            }

                            Go3DIsCreateDoorWin.Add(data.gUID);

                            // Default openings are built locally from their double-face
                            // attachment, only when no object named GUID + "_3D" exists; other
                            // doors are downloaded as product models.
                            if (data.isGaiaDefault)
                            {
                                DoubleFaceAttachment _curData = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(data.gUID);
                                if (_curData != null && GameObject.Find(_curData.GUID + "_3D") == null)
                                {
                                    AccurateDrawCreateGObj.current.create3DDoubleFaceAttachment(_curData);
                                }

                                continue;
                            }

                            if (GameObject.Find(data.gUID + "_3D") == null)
                            {
                                //下载新的门窗模型
                                ShareMethods.shareMethods.addProToUsed(data.doorProductID);
                                Products _Pro = CSencesController.Instance.fnGetProducts(data.doorProductID);
                                // The door download coroutine is started without being awaited, so
                                // it runs alongside the rest of this method.
                                StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D(data, null, _Pro));
                            }
                        }
                    }

                    if (curRoomAllWalls[i].WallWindowList != null && curRoomAllWalls[i].WallWindowList.Count > 0)
                    {
                        for (int k = 0; k < curRoomAllWalls[i].WallWindowList.Count; k++)
                        {

                            RoomWallWindowDto data = curRoomAllWalls[i].WallWindowList[k];
                            if (data == null || data.DeleteStatus == (int)DeleteStatuus.delete)
                            {
                                continue;
                            }

                            if (Go3DIsCreateDoorWin.Contains(data.gUID))
                            {
                                continue;
                            }

                            Go3DIsCreateDoorWin.Add(data.gUID);

                            if (data.isGaiaDefault)
                            {
                                DoubleFaceAttachment _curData = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(data.gUID);
                                if (_curData != null && GameObject.Find(_curData.GUID + "_3D") == null)
                                {
                                    // An N-sided bay window is only rebuilt when its first part,
                                    // suffixed "_3D1", is missing; any objects with the three part
                                    // suffixes are destroyed immediately before it is recreated.
                                    if (_curData.Type == AttachmentType.WindowBayN)
                                    {
                                        if (GameObject.Find(_curData.GUID + "_3D1") == null)
                                        {
                                            GameObject windowBayN1 = GameObject.Find(_curData.GUID + "_3D1");
                                            GameObject windowBayN2 = GameObject.Find(_curData.GUID + "_3D2");
                                            GameObject windowBayN3 = GameObject.Find(_curData.GUID + "_3D3");

                                            GameObject.DestroyImmediate(windowBayN1);
                                            GameObject.DestroyImmediate(windowBayN2);
                                            GameObject.DestroyImmediate(windowBayN3);

                                            AccurateDrawCreateGObj.current.create3DDoubleFaceAttachment(_curData); //重新创建N面窗
                                        }                                       
                                    }
                                    else
                                    {
                                        AccurateDrawCreateGObj.current.create3DDoubleFaceAttachment(_curData);
                                    }
                                }

                                continue;
                            }

                            //下载新的门窗模型
                            ShareMethods.shareMethods.addProToUsed(data.doorProductID);
                            Products _Pro = CSencesController.Instance.fnGetProducts(data.doorProductID);
                            StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D(null, data, _Pro));
                        }
                    }

                    if (curRoomAllWalls[i].WallHoleList != null && curRoomAllWalls[i].WallHoleList.Count > 0)
                    {
                        for (int l = 0; l < curRoomAllWalls[i].WallHoleList.Count; l++)
                        {

                            RoomWallHoleDto data = curRoomAllWalls[i].WallHoleList[l];
                            if (data == null || data.DeleteStatus == (int)DeleteStatuus.delete)
                            {
                                continue;
                            }

                            if (Go3DIsCreateDoorWin.Contains(data.gUID))
                            {
                                continue;
                            }

                            Go3DIsCreateDoorWin.Add(data.gUID);

                            // Default holes come from their attachment, as windows do; other holes
                            // get a loading box through CreateHoleLoadingBoxIn3D, which is also
                            // started without being awaited.
                            if (data.isGaiaDefault)
                            {

                                DoubleFaceAttachment _curData = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(data.gUID);
                                if (_curData != null && GameObject.Find(_curData.GUID + "_3D") == null)
                                {
                                    AccurateDrawCreateGObj.current.create3DDoubleFaceAttachment(_curData);
                                }
                            }
                            else
                            {
                                ShareMethods.shareMethods.addProToUsed(data.doorProductID);
                                Products _Pro = CSencesController.Instance.fnGetProducts(data.doorProductID);
                                StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateHoleLoadingBoxIn3D(data, _Pro));
                            }
                        }
                    }


                    // Custom images bound exactly to this wall, with a gUID longer than 5
                    // characters, are created one at a time, each awaited in turn.
                    foreach (HouseUsedCustomImage cu in ShareMethods.currentProgramData.HouseUsedCustomImage)
                    {
                        if(cu.State == (int)DeleteStatuus.delete)
                        {
                            continue;
                        }

                        if (cu.WallGUID == curRoomAllWalls[i].gUID && cu.gUID != null && cu.gUID.Length > 5)
                        {
                            yield return StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(cu, true));
                        }
                    }

                    // The wall's trim is refreshed after all of its openings and images have been
                    // handled.
                    DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(curRoomAllWalls[i], true);
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("Go3D HouseUsedCustomImage");
            // A second pass creates images whose WallGUID string contains the room GUID, matching
            // by substring rather than by exact wall.
            foreach (HouseUsedCustomImage cu in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                if (cu.State == (int)DeleteStatuus.delete)
                {
                    continue;
                }

                if (cu.WallGUID != null && cu.WallGUID.Contains(_currentRoomDto.gUID))
                {
                    yield return StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(cu, true)); //创建新的替换门贴图
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("Go3D createCurrentRoomBoDaXian");
            createCurrentRoomBoDaXian(_currentRoomDto, true);

            // Cleared only at the end of the single-room branch; the all-rooms path leaves this
            // flag as it was.
            isLoadHouseFromData = false;

            // Refreshes the height of every ornament recorded in the shared dictionary, including
            // entries added by earlier relation runs since the last clear.
            if(ShareMethods.shareMethods.willDownloadedShiPin != null && ShareMethods.shareMethods.willDownloadedShiPin.Count > 0)
            {
                ShareMethods.shareMethods.AddLogStrMessage("进入3D完成 房间内产品下载完成后，饰品全部刷新下高度");
                foreach (string sGUID in ShareMethods.shareMethods.willDownloadedShiPin.Keys)
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect.setShiPinHeightOrBedding(ShareMethods.shareMethods.willDownloadedShiPin[sGUID], sGUID);
                }
                ShareMethods.shareMethods.AddLogStrMessage("进入3D完成 房间内产品下载完成后，饰品全部刷新下高度 end");
            }



        }
        
        //清空断开撤销、重做栈数据
        AccurateDrawCreateGObj.current.drawingEnginee.ClearRedoUndoStacks();

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3DByAsynchronous GO3D完成" );

        // Recursion happens only in provider type 1 outside home mode, for a first run with a
        // single room. Because nested runs pass isRelationRoom true, they never recurse again, so
        // the depth stays at one level.
        if (ShareMethods.currentProgramData.ProviderType == 1 && isRelationRoom == false && _currentRoomDto != null && AppCurrentMode != AppMode.HomeMode)
        {//普通MODE
            // For each bay-corner window in the room, the rooms behind its face wall and back wall
            // that are not the current room are added to dontRenderRoom once and built by a nested
            // run.
            List<DoubleFaceAttachment> cas = currentRoom.getCurRoomAllDoubleFaceAttachment();
            foreach (DoubleFaceAttachment _doubleFace in cas)
            {
                if (_doubleFace.Type != AttachmentType.WindowBayCorner)
                {
                    continue;
                }

                
                if (_doubleFace.faceWall != null && _doubleFace.faceWall.Room != null)
                {
                    RoomDto rd1 = ShareMethods.GetRoomDtoDataByGUID(_doubleFace.faceWall.Room.GUID);
                    if(rd1 != null && rd1.gUID != currentRoom.GUID)
                    {
                        if (!dontRenderRoom.Contains(rd1))
                        {
                            dontRenderRoom.Add(rd1);
                        }

                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3DByAsynchronous _doubleFace.faceWall.Room = " + _doubleFace.faceWall.Room);

                        // The nested run is started but not awaited; it runs until its first yield
                        // and then continues alongside this run.
                        StartCoroutine(AccurateDrawGo3DByAsynchronous(_doubleFace.faceWall.Room, true));

                    }
                    
                }

                if(_doubleFace.backWall != null && _doubleFace.backWall.Room != null)
                {
                    RoomDto rd2 = ShareMethods.GetRoomDtoDataByGUID(_doubleFace.backWall.Room.GUID);
                    if (rd2 != null && rd2.gUID != currentRoom.GUID)
                    {
                        if (!dontRenderRoom.Contains(rd2))
                        {
                            dontRenderRoom.Add(rd2);
                        }

                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3DByAsynchronous _doubleFace.backWall.Room = " + _doubleFace.backWall.Room);

                        StartCoroutine(AccurateDrawGo3DByAsynchronous(_doubleFace.backWall.Room, true));

                    }

                }
                
                
                
            }

        }


        // These final flags can be set before the nested relation runs finish, since none of them
        // is awaited; setDontRenderRoom then applies the rooms gathered in dontRenderRoom.
        loadScene = true;
        DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram = false;
        drawRoomScript.setDontRenderRoom(true);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3DByAsynchronous 进入3D完成");
    }
}

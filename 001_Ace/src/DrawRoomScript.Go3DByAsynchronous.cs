/*
 * Switches the editor from the 2D plan to the 3D view and builds one room's 3D content in stages,
 * yielding between stages so frames keep rendering. The order is: camera and input switch, then
 * walls and floor/ceiling, then wall textures, then product placement and downloads. After that
 * come doors, windows and holes, custom images, the room's decoration lines, and finally accessory
 * height refresh. It shares state through ShareMethods.currentProgramData,
 * DownloadManage.TotalProduct, willDownloadedShiPin, Go3DIsCreateDoorWin, dontRenderRoom and the
 * loadScene and isNewAndProgram flags. For the room the user entered, it ends by starting itself
 * again, without waiting, for each neighbouring room that shares a wall containing a hole. Those
 * nested passes run with isRelationRoom set, so they never start further passes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    ///异步的方式 去一块一块的加载房间到3D
    /// </summary>
    /// <returns></returns>
    IEnumerator Go3DByAsynchronous(bool isUseMemoryJudge, RoomDto currentRoom, List<RoomWallDto> cAllWalls, bool isCreateAllRoom, bool isRelationRoom = false)
    {
        ShareMethods.shareMethods.AddLogStrMessage("Go3DByAsynchronous");
        // The camera, script and input switch happens only for the room the user entered. A
        // relation-room pass, started near the end of this coroutine, reuses the 3D state already
        // set up and skips this block.
        if (!isRelationRoom)
        {
            // isNewAndProgram stays true while the pass runs. Every pass, relation passes
            // included, sets it back to false as its last step.
            DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram = true;
            CSencesController.Instance.fnUserClickMapGoto3D();
            GlobalObject.camera3D.gameObject.SetActive(true);

            // The 2D scripts are closed before the 3D ones are opened and is3D is set. Then any
            // in-progress polygon or rectangle drawing and the mouse-following helper objects are
            // ended, so no 2D edit is left open behind the 3D view.
            CHouse2D_API.close2DScript();
            ShareMethods.open3DScript();
            ShareMethods.is3D = true;
            EndDrawRoom();
            EndRectDrawRoom();
            RemoveFollowMouseGObjAndLine();

            // Camera 2D now renders into an offscreen texture and is disabled. The 3D camera's
            // target texture is cleared so it renders to the screen, and orbit control with
            // rotation is turned on.
            GlobalObject.camera2D.targetTexture = GlobalObject.newRenderTexture2D;
            GlobalObject.camera2D.GetComponent<Camera>().enabled = false;
            GlobalObject.cameraRoam.SetActive(true);
            GlobalObject.camera3D.targetTexture = null;
            ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
            GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
            // Undo/redo history is cleared when entering 3D, so earlier 2D steps cannot be undone
            // from the 3D view.
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.ClearUndoAndRedo();
            CHouse3D.cHouse3D.CancelDragEnabled_True();
            CHouse3D.cHouse3D.RefulshWall(false);
            // The pending accessory map is emptied for this pass. The product loop below fills it,
            // and the height refresh near the end reads it back.
            ShareMethods.shareMethods.willDownloadedShiPin.Clear();
        }
        ShareMethods.shareMethods.AddLogStrMessage("Go3DByAsynchronous 22222");
        //进三维的时候关掉这些脚本
        foreach (DragRecognizer d in gameObject.GetComponents<DragRecognizer>())
        {
            d.enabled = false;
        }
        foreach (TapRecognizer t in gameObject.GetComponents<TapRecognizer>())
        {
            t.enabled = false;
        }
        foreach (LongPressRecognizer t in gameObject.GetComponents<LongPressRecognizer>())
        {
            t.enabled = false;
        }
        gameObject.GetComponent<PinchRecognizer>().enabled = false;


        // On the 3D house object every recognizer type is re-enabled. Taps get a 0.3 second
        // maximum gap between taps, so multi-tap gestures are timed there while the 2D object's
        // recognizers stay off.
        GameObject cHouse3DGObj = cHouse3D.gameObject;
        foreach (TapRecognizer t in cHouse3DGObj.GetComponents<TapRecognizer>())
        {
            t.enabled = true;
            t.MaxDelayBetweenTaps = 0.3f;

        }

        foreach (DragRecognizer d in cHouse3DGObj.GetComponents<DragRecognizer>())
        {
            d.enabled = true;
        }
        foreach (LongPressRecognizer l in cHouse3DGObj.GetComponents<LongPressRecognizer>())
        {
            l.enabled = true;

        }

        foreach (PinchRecognizer p in cHouse3DGObj.GetComponents<PinchRecognizer>())
        {
            p.enabled = true;

        }
        ShareMethods.shareMethods.AddLogStrMessage("Go3DByAsynchronous 33333");

        {
            // setTexWall gathers the walls that need a texture pass: outside walls built below,
            // plus the room's own walls added after this block. Contains checks keep each wall in
            // the list once.
            List<RoomWallDto> setTexWall = new List<RoomWallDto>();
            // Geometry is built only under the new drawing code and only when a room is given.
            // Otherwise this step is skipped, and texturing and products below still run for
            // currentRoom.
            if (ShareMethods.isNewDrawHouseCode)
            {
                RoomDto _room = currentRoom;
                if (_room != null)
                {
                    foreach (RoomDto r in ShareMethods.currentProgramData.RoomList)
                    {
                        if (r == null)
                        {
                            continue;
                        }
                        // Other rooms' 3D objects are cleared only when a single room is entered
                        // on its own. When all rooms are created, or this is a relation-room pass,
                        // they are kept.
                        if (_room.gUID != r.gUID && !isCreateAllRoom && !isRelationRoom)
                        {
                            ClearOtherRoomObj(r, _room);
                        }
                    }


                    foreach (string wallGUID in _room.WallGUIDList)
                    {

                        // Each of the room's walls gets a 3D mesh unless its DeleteStatus is 1.
                        // GUIDs that resolve to no wall are skipped.
                        RoomWallDto wallData = ShareMethods.GetWallDataByGUID(wallGUID);
                        if (wallData != null && wallData.DeleteStatus != 1)
                        {
                            List<Vector2> frontVertex;  //正面轮廓点
                            List<Vector2> behindVertex; //背面轮廓点
                            List<Vector2> zJ2D_Vertex = ShareMethods.GetWallVertexs(wallData, out frontVertex, out behindVertex);    //墙体中线轮廓点
                            cHouse3D.Create3DWall(wallData, zJ2D_Vertex, frontVertex, behindVertex, true);
                        }

                    }


                    // Walls outside this room's list but touching one of its corners are built
                    // too. A wall qualifies when one endpoint is a room point and the other
                    // endpoint fails the TriangleInPolygonOuterOther_lantavia test against the
                    // room's walls. The first matching endpoint decides.
                    foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
                    {
                        if (wall == null || wall.DeleteStatus == 1)
                        {
                            continue;
                        }
                        if (_room.WallGUIDList.Contains(wall.gUID))
                        {
                            continue;
                        }
                        RoomPointDto beginPoint;
                        RoomPointDto endPoint;
                        ShareMethods.GetWallBeginAndEndPoint(wall, out beginPoint, out endPoint);
                        // Walls whose begin or end point cannot be resolved are skipped.
                        if (beginPoint == null || endPoint == null)
                        {
                            continue;
                        }
                        bool _haveSquare = false;
                        if (_room.PointGUIDList.Contains(beginPoint.gUID) && !ShareMethods.TriangleInPolygonOuterOther_lantavia(_room.WallGUIDList, new Vector2((float)endPoint.x, (float)endPoint.y)))
                        {
                            _haveSquare = true;
                        }
                        else if (_room.PointGUIDList.Contains(endPoint.gUID) && !ShareMethods.TriangleInPolygonOuterOther_lantavia(_room.WallGUIDList, new Vector2((float)beginPoint.x, (float)beginPoint.y)))
                        {
                            _haveSquare = true;
                        }
                        if (_haveSquare)
                        {
                            List<Vector2> frontVertex;  //正面轮廓点
                            List<Vector2> behindVertex; //背面轮廓点
                            List<Vector2> wallVertex = ShareMethods.GetWallVertexs(wall, out frontVertex, out behindVertex);    //墙体中线轮廓点
                            cHouse3D.Create3DWall(wall, wallVertex, frontVertex, behindVertex, true);
                            // These outside walls are queued for texturing here, because the later
                            // loop only adds walls from the room's WallGUIDList.
                            if (!setTexWall.Contains(wall))
                            {
                                setTexWall.Add(wall);
                            }
                        }
                    }

                    // isDiBan starts true. It is set false only when the room has a floorTextureID
                    // whose product's proSort equals defaultDiZhuanID. A null or empty ID, or an
                    // unknown product, keeps it true.
                    bool isDiBan = true;
                    if (_room.floorTextureID != null && _room.floorTextureID.Length > 0)
                    {
                        Products tem_pro = CSencesController.Instance.fnGetProducts(_room.floorTextureID);
                        if (tem_pro != null && tem_pro.proSort == ProduceSortList.defaultDiZhuanID)
                        {
                            isDiBan = false;
                        }
                    }
                    cHouse3D.Create3DCeilAndFloor(_room, isDiBan);
                    // The coroutine waits for the ceiling and floor textures, so the partition
                    // step below runs only after texturing has finished.
                    yield return StartCoroutine(SetChoose3DCeilingFloorTexture(_room));

                    //创建吊顶表面平铺图
                    foreach (CeilingPartitionDto c in _room.CeilingPartitionList)
                    {
                        DrawCeilingPartition.current.RefreshCeilingPartitionMesh(c);
                    }
                    //开启和关闭天花分区时的控制
                    if (_room.CeilingPartitionList.Count > 0)
                    {
                        DrawCeilingPartition.current.setCeilingOpenDrawState(false);
                    }
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("Go3D setTexWall");
            // The room's own walls are added with DeleteStatus exactly 0. This runs whether or not
            // the geometry block ran, so currentRoom's walls are textured in every pass.
            foreach (string wallGUID in currentRoom.WallGUIDList)
            {
                RoomWallDto wallData = ShareMethods.GetWallDataByGUID(wallGUID);
                if (wallData != null && wallData.DeleteStatus == 0 && !setTexWall.Contains(wallData))
                {
                    setTexWall.Add(wallData);
                }
            }

            // Waiting here makes all wall textures apply before any product is placed.
            yield return StartCoroutine(SetAllWallTexture(setTexWall));
            ShareMethods.shareMethods.AddLogStrMessage("Go3D  如果选中一个房间 则只加载当前房间的产品");

            // Products listed in a group tied to this room are attached to it. The comma-separated
            // Products string is split, for example "a,b" into "a" and "b". Each GUID is added
            // once to the room's product list and has its RoomDtoGuid set, so the RoomDtoGuid
            // filter below includes it. RoomDtoGUID.Contains is a substring test.
            foreach (HouseGroupProduct groupPro in ShareMethods.currentProgramData.groupProductList)
            {
                if (groupPro == null || groupPro.RoomDtoGUID == null) { continue; }

                if (groupPro.RoomDtoGUID.Contains(currentRoom.gUID))
                {
                    if (groupPro.Products != null && groupPro.Products.Split(',').Length > 0)
                    {
                        string[] procuts = groupPro.Products.Split(',');
                        foreach (string pro in procuts)
                        {
                            if (!currentRoom.RoomProductDtoGUIDList.Contains(pro))
                            {
                                currentRoom.RoomProductDtoGUIDList.Add(pro);
                            }

                            RoomProductDto roomPro = ShareMethods.GetProductDataByGUID(pro);
                            if (roomPro != null)
                            {
                                roomPro.RoomDtoGuid = currentRoom.gUID;
                            }
                        }
                    }
                }
            }
            // Group nodes are set up in 3D after group membership is updated and before products
            // are positioned under them.
            yield return StartCoroutine(setGroupLevel3D(false));

            // IDs are collected once each across every undeleted product in the program, not only
            // this room's. This lets the three catalogue lookups below be single batched calls.
            // Null or empty IDs are left out.
            List<string> proIDs = new List<string>();
            List<string> proModelIDs = new List<string>();
            List<string> proTextureIDs = new List<string>();
            foreach (RoomProductDto pro in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (pro == null || pro.DeleteStatus == 1)
                {
                    continue;
                }

                if (!string.IsNullOrEmpty(pro.productID) && !proIDs.Contains(pro.productID))
                {
                    proIDs.Add(pro.productID);
                }
                if (!string.IsNullOrEmpty(pro.ModelID) && !proModelIDs.Contains(pro.ModelID))
                {
                    proModelIDs.Add(pro.ModelID);
                }
                if (!string.IsNullOrEmpty(pro.MakeupID) && !proTextureIDs.Contains(pro.MakeupID))
                {
                    proTextureIDs.Add(pro.MakeupID);
                }
            }
            // A 0.1 second pause yields before the batched lookups run.
            yield return new WaitForSeconds(0.1f);
            Dictionary<string, Products> proDic = CSencesController.Instance.fnGetProductsByIDs(proIDs);
            Dictionary<string, ProductModels> proModelDic = CSencesController.Instance.fnGetProductModelsByIDs(proModelIDs);
            // Texture lookups take the IDs as one comma-separated string; for example ["7","9"] is
            // passed as "7,9".
            Dictionary<string, ProductModelTextures> proTextureDic = CSencesController.Instance.fnGetProductModelTexturesListProductIDs(string.Join(",", proTextureIDs.ToArray()));


            // TotalProduct is reset, then given the GUIDs of undeleted products that have no 3D
            // object yet and a known catalogue entry. Product doors and windows append their
            // product IDs to it later.
            DownloadManage.downloadManage.TotalProduct.Clear();
            List<string> guids = new List<string>();
            foreach (RoomProductDto pro in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (pro == null || pro.DeleteStatus == 1)
                {
                    continue;
                }
                if (ShareMethods.GetProduct3DGObj(pro.gUID) == null && proDic.ContainsKey(pro.productID) && !guids.Contains(pro.productID))
                {
                    guids.Add(pro.gUID);
                }
            }
            DownloadManage.downloadManage.TotalProduct = guids;


            // Products in the defaultGuiZaoNiChanPin category are grouped by catalogue ID, with
            // the catalogue entry kept alongside. Each ID then starts one download for all its
            // placed items after the loop, not one download per item.
            Dictionary<string, List<RoomProductDto>> guiZaoNiShangPinList = new Dictionary<string, List<RoomProductDto>>();
            Dictionary<string, Products> guiZaoNiShangPinProList = new Dictionary<string, Products>();
            foreach (RoomProductDto pro in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (pro == null || pro.DeleteStatus == 1)
                {
                    continue;
                }

                // Only products whose RoomDtoGuid contains the current room GUID are handled here;
                // this is a substring test.
                if (pro.RoomDtoGuid != null && pro.RoomDtoGuid.Contains(currentRoom.gUID))
                {
                    // An existing product object that belongs to no group is checked against the
                    // room outline. Its plan position is read in houseAnchor space by briefly
                    // reparenting the object, taking local x and y, and restoring the old parent.
                    GameObject tem_pro_gobj = ShareMethods.GetProductGObj(pro.gUID);
                    if (tem_pro_gobj != null)
                    {
                        //不在 本房间四边形内不显示
                        HouseGroupProduct temHouseGoup;
                        HouseGroupProduct levelOneParentGroup;
                        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(pro.gUID, out temHouseGoup, out levelOneParentGroup);
                        if (temHouseGoup == null)
                        {
                            GameObject tem_pro_gobj_brfore_parent = tem_pro_gobj.transform.parent.gameObject;
                            tem_pro_gobj.transform.parent = GlobalObject.houseAnchor.transform;
                            Vector2 tem_pro_Pos = new Vector2(tem_pro_gobj.transform.localPosition.x, tem_pro_gobj.transform.localPosition.y);
                            tem_pro_gobj.transform.parent = tem_pro_gobj_brfore_parent.transform;

                            // When TriangleInPolygonOuter is true for this room, the product is
                            // moved to the first other undeleted room for which the test is false.
                            // Its RoomDtoGuid and both rooms' product lists are updated. Either
                            // way, continue skips it for this room, even if no other room matched.
                            if (ShareMethods.TriangleInPolygonOuter(currentRoom.WallGUIDList, tem_pro_Pos))
                            {
                                foreach (RoomDto rd in ShareMethods.currentProgramData.RoomList)
                                {
                                    if (rd == null || rd.DeleteStatus == 1 || rd.gUID == currentRoom.gUID) { continue; }
                                    if (!ShareMethods.TriangleInPolygonOuter(rd.WallGUIDList, tem_pro_Pos))
                                    {
                                        pro.RoomDtoGuid = rd.gUID;
                                        if (!rd.RoomProductDtoGUIDList.Contains(pro.gUID))
                                        {
                                            rd.RoomProductDtoGUIDList.Add(pro.gUID);
                                        }
                                        if (currentRoom.RoomProductDtoGUIDList.Contains(pro.gUID))
                                        {
                                            currentRoom.RoomProductDtoGUIDList.Remove(pro.gUID);
                                        }
                                        break;
                                    }
                                }
                                continue;
                            }
                        }
                    }

                    // Products for which CheckRoomProductIsPinHua returns false are recorded as
                    // used.
                    if (!ShareMethods.shareMethods.CheckRoomProductIsPinHua(pro))
                    {
                        ShareMethods.shareMethods.addProToUsed(pro.productID);
                    }

                    // A product that already has a 3D object is only repositioned, not reloaded.
                    // coordinate holds two numbers joined by '_'. For example, "1200_3400" with
                    // marginFloor 0 gives local position (1200/exceptNum, 0, 3400/exceptNum), with
                    // marginFloor as height.
                    if (ShareMethods.GetProduct3DGObj(pro.gUID) != null)
                    {
                        GameObject tem_2D_Gobj = ShareMethods.GetProduct3DGObj(pro.gUID);
                        HouseGroupProduct houseGroupProduct;
                        HouseGroupProduct levelOneParentGroup;
                        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(pro.gUID, out houseGroupProduct, out levelOneParentGroup);
                        if (houseGroupProduct != null)
                        {
                            // Grouped products are reparented under their group's 3D node, which
                            // is created first if missing. Scale and rotation are saved before the
                            // reparent and written back after it, then mirroring from FlipStatus
                            // is applied again.
                            if (ShareMethods.shareMethods.getGroupNodeObjIn3D(houseGroupProduct.GUID) == null)
                            {
                                ShareMethods.shareMethods.addGroupParentNodeIn3D(houseGroupProduct);
                            }
                            Vector3 transScale = tem_2D_Gobj.transform.localScale;
                            Quaternion transQua = tem_2D_Gobj.transform.localRotation;
                            GameObject temGroup3D = ShareMethods.shareMethods.getGroupNodeObjIn3D(houseGroupProduct.GUID);
                            tem_2D_Gobj.transform.parent = temGroup3D.transform;
                            string[] tem_a_Coors = pro.coordinate.Split('_');
                            tem_2D_Gobj.transform.localPosition = new Vector3(float.Parse(tem_a_Coors[0]) / ShareMethods.exceptNum, (float)pro.marginFloor / ShareMethods.exceptNum, float.Parse(tem_a_Coors[1]) / ShareMethods.exceptNum);

                            tem_2D_Gobj.transform.localScale = transScale;
                            tem_2D_Gobj.transform.localRotation = transQua;
                            ChangeProduct.Instance.MirrorOverturn(pro.FlipStatus, tem_2D_Gobj, true, false);

                        }
                        else {
                            // Ungrouped products keep their current parent and only get the new
                            // local position.
                            float aAxis = float.Parse(pro.coordinate.Split('_')[0]);
                            float bAxis = float.Parse(pro.coordinate.Split('_')[1]);
                            tem_2D_Gobj.transform.localPosition = new Vector3(aAxis / ShareMethods.exceptNum, (float)pro.marginFloor / ShareMethods.exceptNum, bAxis / ShareMethods.exceptNum);
                        }
                    }
                    else if (proDic.ContainsKey(pro.productID))
                    {
                        // For a product not yet in 3D, the catalogue entry's first model is made
                        // to match the placed variant before loading. If the saved ModelID differs
                        // and is not "0", the looked-up model replaces ModelList[0]. Otherwise,
                        // only the material list is replaced, and only when MakeupID differs and
                        // is not "0".
                        Products currentPro = proDic[pro.productID];
                        if (currentPro.ModelList.Count > 0)
                        {
                            if (currentPro.ModelList[0].ID != pro.ModelID && pro.ModelID != "0")
                            {
                                if (proModelDic.ContainsKey(pro.ModelID))
                                {
                                    ProductModels tem_model = proModelDic[pro.ModelID];
                                    bool isHave = true;
                                    // When no MakeupID is saved (null or "0") and the model has
                                    // materials, its first material ID is stored on the product
                                    // and isHave becomes false, so the model's material list is
                                    // left unchanged. Otherwise the list is cut down to the one
                                    // looked-up material, if it was found.
                                    if (pro.MakeupID == null || pro.MakeupID == "0")
                                    {
                                        if (tem_model.ModelMakeUPList.Count > 0)
                                        {
                                            isHave = false;
                                            pro.MakeupID = tem_model.ModelMakeUPList[0].ID;
                                        }
                                    }
                                    if (isHave && proTextureDic.ContainsKey(pro.MakeupID))
                                    {
                                        tem_model.ModelMakeUPList = new List<ProductModelTextures>();
                                        tem_model.ModelMakeUPList.Add(proTextureDic[pro.MakeupID]);
                                    }
                                    currentPro.ModelList[0] = tem_model;
                                }

                            }
                            else if (currentPro.ModelList[0].ModelMakeUPList.Count > 0 && pro.MakeupID != null && currentPro.ModelList[0].ModelMakeUPList[0].ID != pro.MakeupID && pro.MakeupID != "0")//可以是0
                            {
                                // 替换模型材质贴图
                                if (proTextureDic.ContainsKey(pro.MakeupID))
                                {
                                    currentPro.ModelList[0].ModelMakeUPList.Clear();
                                    currentPro.ModelList[0].ModelMakeUPList.Add(proTextureDic[pro.MakeupID]);
                                }
                            }
                        }

                        // Accessory products are remembered by GUID so their height can be
                        // refreshed at the end of the coroutine.
                        if (currentPro.proSort == ProduceSortList.defaultShiPinID)
                        {
                            ShareMethods.shareMethods.willDownloadedShiPin.Add(pro.gUID, currentPro);
                        }

                        // Grouped-category products are only collected here and appended to
                        // allWallGuiZaoNiChanPin; their loading starts after the loop.
                        if(currentPro.proSort== ProduceSortList.defaultGuiZaoNiChanPin)
                        {
                            if (guiZaoNiShangPinList.ContainsKey(currentPro.ID) )
                            {
                                guiZaoNiShangPinList[currentPro.ID].Add(pro);
                            }
                            else
                            {
                                List<RoomProductDto> addList = new List<RoomProductDto>();
                                addList.Add(pro);
                                guiZaoNiShangPinList.Add(currentPro.ID, addList);
                            }

                            if(! guiZaoNiShangPinProList.ContainsKey(currentPro.ID))
                            {
                                guiZaoNiShangPinProList.Add(currentPro.ID, currentPro);
                            }

                            DownloadAndCreateAssect.downloadAndCreateAssect.allWallGuiZaoNiChanPin.Add(pro);
                        }
                        else
                        {
                            // Every other category gets its 3D loading box created right away.
                            DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn3D(pro, currentPro);
                        }
                    }
                }
            }
            //队工正逆产品的下载
            foreach(string gzn_pro_id in guiZaoNiShangPinList.Keys)
            {
                // Each grouped catalogue ID starts one download coroutine with all its placed
                // items. These coroutines are started without waiting.
                List<RoomProductDto> lis_re = guiZaoNiShangPinList[gzn_pro_id];
                Products _currentPro = guiZaoNiShangPinProList[gzn_pro_id];

                StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateGuiZaoNiProLoadingBox(lis_re, _currentPro));
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("Go3D  create 3D door win");
        // When no wall list is passed in, the room's walls are fetched. A relation-room pass
        // always takes this path, since it is started with null.
        if (cAllWalls == null)
        {
            cAllWalls = ShareMethods.shareMethods.getCurrentRoomAllWallData(currentRoom);
        }

        if (cAllWalls != null)
        {
            for (int i = 0; i < cAllWalls.Count; i++)
            {
                if (cAllWalls[i].WallDoorList != null && cAllWalls[i].WallDoorList.Count > 0)
                {
                    for (int j = 0; j < cAllWalls[i].WallDoorList.Count; j++)
                    {
                        RoomWallDoorDto wallDoor = cAllWalls[i].WallDoorList[j];
                        if (wallDoor == null || wallDoor.DeleteStatus == 1)
                        {
                            continue;
                        }

                        // Go3DIsCreateDoorWin records openings already handled, and this method
                        // never removes entries. An opening on a wall reached by more than one
                        // pass is therefore created only once.
                        if (Go3DIsCreateDoorWin.Contains(wallDoor.gUID))
                        {
                            continue;
                        }
                        else
                        {
                            Go3DIsCreateDoorWin.Add(wallDoor.gUID);
                        }
                        // Default openings are built in place. Product openings are counted in
                        // TotalProduct and then downloaded. An opening whose product is not
                        // found is skipped.
                        if (wallDoor.isGaiaDefault)
                        {
                            AccurateDrawCreateGObj.current.create3DDoubleFaceAttachment(wallDoor, null, null);
                        }
                        else
                        {
                            ShareMethods.shareMethods.addProToUsed(wallDoor.doorProductID);
                            Products tem_pro = CSencesController.Instance.fnGetProducts(wallDoor.doorProductID);
                            if (tem_pro == null) { continue; }
                            DownloadManage.downloadManage.TotalProduct.Add(tem_pro.ID);
                            StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D(wallDoor, null, tem_pro));
                        }
                    }
                }
                // Windows follow the same rules as doors: skip deleted or already-seen GUIDs,
                // build default ones in place, and count and download product ones.
                if (cAllWalls[i].WallWindowList != null && cAllWalls[i].WallWindowList.Count > 0)
                {
                    for (int j = 0; j < cAllWalls[i].WallWindowList.Count; j++)
                    {
                        RoomWallWindowDto wallWindow = cAllWalls[i].WallWindowList[j];

                        if (wallWindow == null || wallWindow.DeleteStatus == 1)
                        {
                            continue;
                        }
                        if (Go3DIsCreateDoorWin.Contains(wallWindow.gUID))
                        {
                            continue;
                        }
                        else
                        {
                            Go3DIsCreateDoorWin.Add(wallWindow.gUID);
                        }
                        if (wallWindow.isGaiaDefault)
                        {
                            AccurateDrawCreateGObj.current.create3DDoubleFaceAttachment(null, wallWindow, null);
                        }
                        else
                        {
                            ShareMethods.shareMethods.addProToUsed(wallWindow.doorProductID);
                            Products tem_pro = CSencesController.Instance.fnGetProducts(wallWindow.doorProductID);
                            if (tem_pro == null) { continue; }
                            DownloadManage.downloadManage.TotalProduct.Add(tem_pro.ID);
                            StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D(null, wallWindow, tem_pro));
                        }
                    }
                }
                if (cAllWalls[i].WallHoleList != null && cAllWalls[i].WallHoleList.Count > 0)
                {
                    for (int j = 0; j < cAllWalls[i].WallHoleList.Count; j++)
                    {
                        RoomWallHoleDto wallWindowHole = cAllWalls[i].WallHoleList[j];

                        if (wallWindowHole == null || wallWindowHole.DeleteStatus == 1)
                        {
                            continue;
                        }
                        if (Go3DIsCreateDoorWin.Contains(wallWindowHole.gUID))
                        {
                            continue;
                        }
                        else
                        {
                            Go3DIsCreateDoorWin.Add(wallWindowHole.gUID);
                        }
                        if (wallWindowHole.isGaiaDefault)
                        {
                            AccurateDrawCreateGObj.current.create3DDoubleFaceAttachment(null, null, wallWindowHole);
                        }
                        else
                        {
                            // Unlike doors and windows, a product hole's loading box is started
                            // even when the product lookup returns null, and its ID is not added
                            // to TotalProduct.
                            ShareMethods.shareMethods.addProToUsed(wallWindowHole.doorProductID);
                            Products tem_pro = CSencesController.Instance.fnGetProducts(wallWindowHole.doorProductID);
                            StartCoroutine(DownloadAndCreateAssect.downloadAndCreateAssect.CreateHoleLoadingBoxIn3D(wallWindowHole, tem_pro));
                        }

                    }
                }


                // Custom images on this wall are created one after another, each awaited. Only
                // images with State not 1 and a GUID longer than five characters are used.
                foreach (HouseUsedCustomImage cui in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    if (cui == null || cui.State == 1) { continue; }
                    if (cui.WallGUID == cAllWalls[i].gUID && cui.gUID != null && cui.gUID.Length > 5)
                    {
                        yield return StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(cui, true));
                    }
                }

                // After the wall's openings and images, RefulshYaoXian runs for the wall and the
                // wall is textured again on its own through a one-item list. The loop waits for
                // this before moving to the next wall.
                DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(cAllWalls[i], true);
                List<RoomWallDto> _all_walls_temm = new List<RoomWallDto>();
                _all_walls_temm.Add(cAllWalls[i]);
                yield return StartCoroutine(drawRoomScript.SetAllWallTexture(_all_walls_temm));
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("Go3D HouseUsedCustomImage");
        // This second image pass runs after every wall is done, and each matching image is awaited
        // in turn.
        foreach (HouseUsedCustomImage cui in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (cui == null || cui.State == 1) { continue; }
            // WallGUID is tested for containing the room GUID, which is a substring match.
            if (cui.WallGUID != null && cui.WallGUID.Contains(currentRoom.gUID))
            {
                yield return StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(cui, true));
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("Go3D createCurrentRoomBoDaXian");
        // isLoadHouseFromData is cleared once the room's walls, openings and images have been
        // started.
        createCurrentRoomBoDaXian(currentRoom, true);
        isLoadHouseFromData = false;


        // Each remembered accessory passes its catalogue product and GUID to
        // setShiPinHeightOrBedding. The map is not cleared here; the next pass for an entered room
        // clears it.
        if (ShareMethods.shareMethods.willDownloadedShiPin != null && ShareMethods.shareMethods.willDownloadedShiPin.Count > 0)
        {
            ShareMethods.shareMethods.AddLogStrMessage("进入3D完成 房间内产品下载完成后，饰品全部刷新下高度");
            foreach (string gUID in ShareMethods.shareMethods.willDownloadedShiPin.Keys)
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.setShiPinHeightOrBedding(ShareMethods.shareMethods.willDownloadedShiPin[gUID], gUID);
            }
            ShareMethods.shareMethods.AddLogStrMessage("进入3D完成 房间内产品下载完成后，饰品全部刷新下高度 end");
        }

        if (!isRelationRoom)
        {
            // Runs for the entered room only. Each neighbouring room that shares one of its walls,
            // where that wall has at least one undeleted hole, is loaded as a relation pass. Each
            // such room is started once, added to dontRenderRoom, and not awaited. A wall shared
            // with several rooms links only to the first room found in RoomList.
            List<RoomDto> startedRelationRooms = new List<RoomDto>();
            foreach (string wGUID in currentRoom.WallGUIDList)
            {
                RoomWallDto rw = ShareMethods.GetWallDataByGUID(wGUID);
                if (rw == null || rw.DeleteStatus == 1) { continue; }

                //墙体不属于本房间 并且 孔数量不为0 时加载数据。（说明，房间内有重复的墙体时采用GUID判断）
                bool wallIsNotThisRoom = false;
                RoomDto rd = null;
                foreach (RoomDto r in ShareMethods.currentProgramData.RoomList)
                {
                    if (r == null || r.DeleteStatus == 1 || r.gUID == currentRoom.gUID) { continue; }
                    if (r.WallGUIDList.Contains(wGUID)) { wallIsNotThisRoom = true; rd = r; break; }
                }
                if (wallIsNotThisRoom)
                {
                    bool haveDos = false;
                    foreach (RoomWallHoleDto h in rw.WallHoleList)
                    {
                        if (h == null || h.DeleteStatus == 1) { continue; }
                        haveDos = true;
                        break;
                    }

                    if (haveDos && !startedRelationRooms.Contains(rd))
                    {
                        if (!dontRenderRoom.Contains(rd))
                        {
                            dontRenderRoom.Add(rd);
                        }
                        startedRelationRooms.Add(rd);
                        // The nested call passes isRelationRoom true, so it skips the camera
                        // switch and this block, which keeps the chain one level deep.
                        // isCreateAllRoom true keeps other rooms' objects.
                        StartCoroutine(Go3DByAsynchronous(false, rd, null, true, true));
                    }
                }
            }



        }

        // loadScene is set and isNewAndProgram cleared as soon as this pass finishes its own
        // steps. Relation-room passes and download coroutines may still be running.
        loadScene = true;
        ShareMethods.shareMethods.AddLogStrMessage("进入3D完成");
        DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram = false;
    }
}

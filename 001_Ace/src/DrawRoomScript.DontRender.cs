/*
 * Moves the 3D objects that belong to each room in dontRenderRoom onto layer 15, the layer the
 * method's summary ties to not rendering. setDontRenderRoom walks the rooms and finds each room's
 * scene objects through ShareMethods and the drawing-engine lookups. It passes every object it
 * finds to SetAllChildrenLayerToDontRender, which retags that object and its descendants. With
 * onlySetWall the pass touches only wall objects; otherwise it also covers floors, ceilings,
 * marks, lines, products, custom images and ceiling partitions. Under ProviderVersion 1, walls
 * that also belong to the currently clicked room keep their layer.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class DrawRoomScript : MonoBehaviour {

    /// <summary>
    /// 部分房间设置为不渲染
    /// </summary>
    public void setDontRenderRoom(bool onlySetWall)
    {
        // onlySetWall chooses between a wall-only pass and a full pass over every object type tied
        // to a room. When dontRenderRoom is null the method only writes this log line and does
        // nothing else.
        ShareMethods.shareMethods.AddLogStrMessage("setDontRenderRoom " + onlySetWall);
        if (dontRenderRoom != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("setDontRenderRoom  /dontRenderRoom");
            // The clicked room is looked up once, before the loop, and may be null. When it is
            // null, the ProviderVersion 1 check below spares no wall.
            RoomDto clickRoomDtoData = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            foreach (var item in dontRenderRoom)
            {
                // Rooms that are null or flagged DeleteStatus 1 are skipped, so their objects keep
                // whatever layer they already have.
                if (item == null || item.DeleteStatus == 1) { continue; }
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDontRenderRoom");
                if (onlySetWall)
                {
                    foreach (string thisWallGUID in item.WallGUIDList)
                    {
                        RoomWallDto thisWall = ShareMethods.GetWallDataByGUID(thisWallGUID);
                        if (thisWall == null || thisWall.DeleteStatus == 1) { continue; }
                        //如果是需要显示墙体的房间里墙壁.就不隐藏
                        if (ShareMethods.currentProgramData.ProviderVersion ==1 && clickRoomDtoData != null && clickRoomDtoData.WallGUIDList.Contains(thisWallGUID))
                        {
                            // Skipping here keeps a wall shared by a hidden room and the clicked
                            // room on its current layer under ProviderVersion 1. Under any other
                            // version that wall is hidden like the rest.
                            continue;
                        }
                        GameObject wall = ShareMethods.GetWall3DGObj(thisWall);
                        if (wall != null)
                        {
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDontRenderRoom SetAllChildrenLayerToDontRender");
                            SetAllChildrenLayerToDontRender(wall);
                        }
                    }
                }
                else
                {
                    // Floor marks are handled only for ProviderVersion 2. Every mark in the
                    // drawing engine's data context is scanned, and the marks whose Room.GUID
                    // equals this room's gUID are hidden.
                    if (ShareMethods.currentProgramData.ProviderVersion == 2)
                    {
                        List<BrareNia.Attachment.RoomFloorMark> _allRoomFloorMark = AccurateDrawCreateGObj.current.
                            drawingEnginee.Result.DataContext.GetRoomFloorMarks();
                        foreach (var _floorMark in _allRoomFloorMark)
                        {
                            if (_floorMark == null) { continue; }
                            if (_floorMark.Room.GUID == item.gUID)
                            {
                                // GameObject.Find returns null when no active object has the name
                                // built from the GUID plus "_3DFloorMark".
                                // SetAllChildrenLayerToDontRender ignores null, so a missing mark
                                // is passed over without error.
                                GameObject _3dFloorMark = GameObject.Find(_floorMark.GUID + "_3DFloorMark");
                                SetAllChildrenLayerToDontRender(_3dFloorMark);
                                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDontRenderRoom _floorMark.GUID = " + _floorMark.GUID );
                            }
                        }
                    }
                    GameObject _roomCeilObj = null;
                    GameObject _roomFloorObj = null;
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDontRenderRoom");
                    // The out parameters come back floor first, then ceiling. Either one may be
                    // null, which the layer helper tolerates.
                    ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(item.gUID, out _roomFloorObj, out _roomCeilObj);
                    SetAllChildrenLayerToDontRender(_roomCeilObj);
                    SetAllChildrenLayerToDontRender(_roomFloorObj);
                    if (item.BoDaXianList != null && item.BoDaXianList.Count > 0)
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDontRenderRoom 拨打线");
                        //拨打线的显示
                        foreach (BoDaXianDto _boDaXian in item.BoDaXianList)
                        {
                            if (_boDaXian == null || _boDaXian.DeleteStatus == 1) { continue; }
                            // Each BoDaXian entry hides its own object, the object for each of its
                            // wall lines, and the object named after each wall's begin point. All
                            // of these are looked up by GUID under GlobalObject.boDaXianParent.
                            GameObject _boDaXianGObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, _boDaXian.GUID);
                            SetAllChildrenLayerToDontRender( _boDaXianGObj);

                            for (int i = 0; i < _boDaXian.BoDaXianWalls.Count; i++)
                            {
                                if (_boDaXian.BoDaXianWalls[i] == null) { continue; }
                                GameObject _wallLine = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, _boDaXian.BoDaXianWalls[i].GUID);
                                SetAllChildrenLayerToDontRender(_wallLine);
                                //拨打办公线的尺寸
                                BoDaXianWallDto _selfWall = _boDaXian.BoDaXianWalls[i];
                                // The begin point is resolved from the wall's BeginPointGUID
                                // within this BoDaXian. When it is not found, the label step is
                                // skipped.
                                BoDaXianPointDto _beginPoint = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointDto(_selfWall.BeginPointGUID, _boDaXian);
                                if (_beginPoint != null)
                                {
                                    GameObject _txt = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, _beginPoint.GUID);
                                    SetAllChildrenLayerToDontRender(_txt);
                                }
                            }
                        }
                    }
                    //墙壁的显示
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDontRenderRoom begin 墙壁");
                    // The full pass repeats the wall loop of the wall-only branch, with the same
                    // deletion and clicked-room skips. It then hides everything attached to each
                    // wall.
                    foreach (string thisWallGUID in item.WallGUIDList)
                    {
                        RoomWallDto thisWall = ShareMethods.GetWallDataByGUID(thisWallGUID);
                        if (thisWall == null || thisWall.DeleteStatus == 1) { continue; }
                        //如果是需要显示墙体的房间里墙壁.就不隐藏
                        if (ShareMethods.currentProgramData.ProviderVersion == 1 && clickRoomDtoData != null && clickRoomDtoData.WallGUIDList.Contains(thisWallGUID))
                        {
                            continue;
                        }

                        if (ShareMethods.currentProgramData.ProviderVersion == 2)
                        {
                            // Under ProviderVersion 2, the wall's marks are read from the matching
                            // GaiaWall and each "_3DWallMark" object that is found is hidden. For
                            // other versions, no wall marks are handled here.
                            BrareNia.GaiaWall _gaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(thisWall.gUID);
                            List<BrareNia.Attachment.WallMark> _gaiaMarks = _gaiaWall.GetRoomWallMarks();
                            //测量点-现在就只隐藏墙体上的点位
                            if (_gaiaMarks.Count > 0)
                            {
                                foreach (var _wm in _gaiaMarks)
                                {
                                    if (_wm == null) { continue; }
                                    GameObject _3dWallMark = GameObject.Find(_wm.GUID + "_3DWallMark");
                                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDontRenderRoom _wm.GUID = " + _wm.GUID);
                                    SetAllChildrenLayerToDontRender( _3dWallMark);
                                }
                            }
                        }
                        
                        GameObject wall = ShareMethods.GetWall3DGObj(thisWall);
                        if (wall != null)
                        {
                            SetAllChildrenLayerToDontRender(wall);
                        }
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDontRenderRoom tijiaoxian");
                        //墙体提交线
                        GameObject _tiJiaoObjA = null;
                        GameObject _dingChuObjA = null;
                        GameObject _tiJiaoObjB = null;
                        GameObject _dingChuObjB = null;

                        // Both sides of the wall, "a" and "b", are queried, and each side yields a
                        // TiJiao object and a DingChu object. Any of the four may be null.
                        ShareMethods.GetWallTiJiaoXianAndDingXian(thisWall.gUID, "a", out _tiJiaoObjA, out _dingChuObjA);
                        ShareMethods.GetWallTiJiaoXianAndDingXian(thisWall.gUID, "b", out _tiJiaoObjB, out _dingChuObjB);

                        SetAllChildrenLayerToDontRender(_tiJiaoObjA);
                        SetAllChildrenLayerToDontRender(_dingChuObjA);
                        SetAllChildrenLayerToDontRender(_tiJiaoObjB);
                        SetAllChildrenLayerToDontRender(_dingChuObjB);

                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDontRenderRoom yaoxian");
                        if (thisWall.YaoXianList != null && thisWall.YaoXianList.Count > 0)
                        {
                            for (int i = 0; i < thisWall.YaoXianList.Count; i++)
                            {
                                YaoXianDto thisYaoXian = thisWall.YaoXianList[i];
                                // Only YaoXian entries with DeleteStatus 0 are hidden, each
                                // together with the object for its WallTex GUID.
                                if (thisYaoXian != null && thisYaoXian.DeleteStatus == 0)
                                {
                                    GameObject yaoXianObjDe = ShareMethods.GetProduct3DGObj(thisYaoXian.GUID);
                                    GameObject yaoXianTextObjDe= ShareMethods.GetProduct3DGObj(thisYaoXian.WallTex.GUID);
                                    SetAllChildrenLayerToDontRender(yaoXianObjDe);
                                    SetAllChildrenLayerToDontRender(yaoXianTextObjDe);
                                }
                            }
                        }
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDontRenderRoom HouseUsedCustomImage");
                        // A custom image counts as belonging to this wall only when all of the
                        // following hold: its State is not 1, its WallGUID equals the wall's gUID,
                        // its own gUID is longer than five characters, and its ShowType is
                        // JuZhong.
                        foreach (HouseUsedCustomImage houseUsedCustomImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
                        {
                            if (houseUsedCustomImage == null || houseUsedCustomImage.State == 1) { continue; }
                            if (houseUsedCustomImage.WallGUID == thisWall.gUID && 
                                houseUsedCustomImage.gUID!=null&& houseUsedCustomImage.gUID.Length >5 && houseUsedCustomImage.ShowType == CustomImageType.JuZhong)
                            {
                                GameObject furnitureObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.furniturePanel, houseUsedCustomImage.gUID);
                                if (furnitureObj != null)
                                {
                                    SetAllChildrenLayerToDontRender(furnitureObj);
                                }
                            }
                        }
                    }
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDontRenderRoom 家具");
                    //房间家具
                    foreach (RoomProductDto thisRoomProductDto in ShareMethods.currentProgramData.RoomProductDtoList)
                    {
                        // This loop runs over the whole program's product list once for each
                        // hidden room. A product is hidden when it is not deleted and its
                        // RoomDtoGuid is non-null and contains this room's gUID.
                        if (thisRoomProductDto == null || thisRoomProductDto.DeleteStatus == 1) { continue; }
                        if (thisRoomProductDto.RoomDtoGuid != null && thisRoomProductDto.RoomDtoGuid.Contains(item.gUID))
                        {
                              GameObject furnitureObj = ShareMethods.GetProduct3DGObj(thisRoomProductDto.gUID);
                            if (furnitureObj != null)
                            {
                                SetAllChildrenLayerToDontRender(furnitureObj);
                            }
                        }
                    }
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDontRenderRoom 房顶上的自定义图片");

                    //房顶上的自定义图片
                    foreach (HouseUsedCustomImage houseUsedCustomImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
                    {
                        if (houseUsedCustomImage == null || houseUsedCustomImage.State == 1) { continue; }
                        // Here WallGUID is tested for containing the room's gUID, not for equality
                        // with a wall's gUID, which is how the roof images are picked. Unlike the
                        // wall case, this check has no length test on the image gUID.
                        if (houseUsedCustomImage.WallGUID != null && houseUsedCustomImage.WallGUID.Contains(item.gUID) && houseUsedCustomImage.ShowType == CustomImageType.JuZhong)
                        {
                            GameObject furnitureObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.furniturePanel, houseUsedCustomImage.gUID);
                            if (furnitureObj != null)
                            {
                                SetAllChildrenLayerToDontRender(furnitureObj);
                            }
                        }
                    }

                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setDontRenderRoom 吊顶区域");
                    //房间内部的吊顶区域
                    foreach (CeilingPartitionDto houseUsedCustomImage in item.CeilingPartitionList)
                    {
                        // Ceiling partitions come straight from the room's CeilingPartitionList
                        // and are looked up by GUID under GlobalObject.CeilingPartitionParent.
                        // Unlike the other lists, no deletion flag is checked here.
                        if (houseUsedCustomImage == null) { continue; }
                        GameObject furnitureObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.CeilingPartitionParent, houseUsedCustomImage.GUID);
                        if (furnitureObj != null)
                        {
                            SetAllChildrenLayerToDontRender(furnitureObj);
                        }
                    }
                }
      }
        }
    }
    /// <summary>
    /// Sets layer 15 on gObj and on its descendants. A null input does nothing, so callers can pass
    /// lookup results without a null check of their own.
    /// </summary>
    private void SetAllChildrenLayerToDontRender(GameObject gObj) {
        if (gObj != null)
        {
            gObj.layer = 15;
            // With no children, only the root needs retagging. GetComponentsInChildren with
            // default arguments returns the root's own Transform as well but leaves out inactive
            // descendants, so those keep their old layer.
            if (gObj.transform.childCount > 0)
            {
                Transform[] spriteTransform = gObj.GetComponentsInChildren<Transform>();

                foreach (Transform item in spriteTransform)
                {
                    item.gameObject.layer = 15;
                }
            }
        }
    }
}

/*
 * Selects a wall by placing the shared indicator GlobalObject.wallChooseState at its midpoint,
 * stretching its textures to the wall length and rotating it to the wall angle, then resizing the
 * wall's "BOX" collider. Also builds chairs around a desk product: the coroutine registers new
 * RoomProductDto entries, creates their loading boxes, waits one frame, then lays them out, either
 * one chair directly or several as a new group with a surround relation. Two methods send JSON to
 * the host through CSencesController: a favourites group, and the chosen product's rotated
 * footprint. Double-tap and long-press both go through one chain of guard checks before the tap is
 * passed on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using LitJson;
using System.Runtime.InteropServices;

/// <summary>
/// 控制墙体绘制和家具摆放(添加房间)
/// </summary>


public partial class DrawRoomScript : MonoBehaviour
{

    /// <summary>
    /// 选择墙体后设置状态
    /// </summary>
    /// <param name="obj"></param>
    public void ChooseWallSetState(GameObject obj)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChooseWallSetState start ");
        // A null object returns right after the start log, leaving the indicator and
        // isFineTuningWallAndPoint untouched.
        if (obj == null)
        {
            return;
        }

        // The GameObject's name is used as the wall GUID.
        RoomWallDto wallData = ShareMethods.GetWallDataByGUID(obj.name);
        RoomPointDto beginPoint = null;
        RoomPointDto endPoint = null;
        ShareMethods.GetWallBeginAndEndPoint(wallData, out beginPoint, out endPoint);
        // If either endpoint is missing the method stops before anything is moved or flagged.
        if ((beginPoint == null) || (endPoint == null))
        {
            return;
        }

        // The midpoint of the two endpoints, at a fixed z of -10; e.g. begin (0,0) and end
        // (200,100) give (100,50,-10).
        GlobalObject.wallChooseState.transform.localPosition = new Vector3((float)(beginPoint.x + endPoint.x) / 2, (float)(beginPoint.y + endPoint.y) / 2, -10);

        UITexture[] alllabelUsers = GlobalObject.wallChooseState.GetComponentsInChildren<UITexture>();

        // Wall length minus 14; e.g. begin (0,0) and end (300,400) give 500 - 14 = 486.
        float labelwidth = Vector2.Distance(new Vector2((float)beginPoint.x, (float)beginPoint.y), new Vector2((float)endPoint.x, (float)endPoint.y)) - 14;

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChooseWallSetState 1 ");
        // Each texture gets the same width, truncated to int, and a horizontal UV extent that
        // grows with length: 486 / 930 ≈ 0.52 of the texture, and 1860 gives 2.0.
        foreach (UITexture child in alllabelUsers)
        {
            child.width = (int)(labelwidth);
            child.uvRect = new Rect(0, 0, labelwidth / 930, 1);
        }
        GameObject leftLine = null;
        GameObject rightLine = null;
        // The child "LeftLine" goes to +half width and "RightLine" to -half width, so the two
        // markers sit at the ends of the stretched strip; a missing child is skipped.
        foreach (UITexture child in alllabelUsers)
        {
            leftLine = ShareMethods.GetSubGameObjectBySubName(child.transform.gameObject, "LeftLine");
            rightLine = ShareMethods.GetSubGameObjectBySubName(child.transform.gameObject, "RightLine");
            if (leftLine != null)
            {
                leftLine.transform.localPosition = new Vector3((labelwidth) / 2, 0, 0);
            }
            if (rightLine != null)
            {
                rightLine.transform.localPosition = new Vector3(-labelwidth / 2, 0, 0);
            }
        }

        // The z rotation takes the angle of the begin→end line, so the strip laid out along local
        // x lines up with the wall.
        float angleFromLine = shareMathD.anglefromLine(new Vector2((float)beginPoint.x, (float)beginPoint.y), new Vector2((float)endPoint.x, (float)endPoint.y));
        GlobalObject.wallChooseState.transform.localEulerAngles = new Vector3(0, 0, angleFromLine);

        SetWallBoxSize(obj);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChooseWallSetState 2 ");
        // The flag is set even when the branch below moves the indicators away.
        isFineTuningWallAndPoint = true;
        // For provider version 2 both indicator objects are moved to distant fixed positions after
        // the layout above, so the selection state is kept but the indicator is not placed on the
        // wall.
        if (ShareMethods.currentProgramData.ProviderVersion == 2)
        {
            GlobalObject.wall_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
           GlobalObject.wallChooseState.transform.localPosition = new Vector3(100000, 0, 0);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChooseWallSetState end ");
    }

    /// <summary>
    /// Looks for a child named "BOX" and adjusts its BoxCollider; without that child nothing
    /// changes.
    /// </summary>
    public void SetWallBoxSize(GameObject obj) {
        GameObject choseBox = ShareMethods.GetSubGameObjectBySubName(obj, "BOX");
        if (choseBox != null) {
            BoxCollider boxcollider = choseBox.GetComponent<BoxCollider>();

            float screenScale = GlobalObject.houseAnchor.transform.localScale.x;
            float perLineWallLength = 1.5f;
            float wallWidth = 120f;
            // At a house scale of 1 or less the collider height is 120 divided by the scale, so
            // scale 0.5 gives 240 local units and the on-screen height stays 120; above 1 it stays
            // at 120.
            if (screenScale <= 1) {
                boxcollider.size = new Vector3(boxcollider.size.x, wallWidth  / screenScale, 0);//将墙体的宽度除以房间缩放比例设置碰撞区域的高度
            } else {
                boxcollider.size = new Vector3(boxcollider.size.x,  wallWidth , 0);
            }

            // A zero-length collider falls back to the wall's own length from its data, with the
            // unscaled 120 height.
            if (boxcollider.size.x == 0 || boxcollider.size.y == 0) {
                RoomWallDto wallData = ShareMethods.GetWallDataByGUID(obj.name);
                if (wallData != null) {
                    boxcollider.size = new Vector3(wallData.WallLength(), wallWidth, 0);
                }
            }
        }
    }


    /// <summary>
    /// 创建周围大于1台家具的方法
    /// </summary>
    /// <param name="mainProGUID"></param>
    /// <param name="chairId"></param>
    /// <param name="productNumber"></param>
    /// <param name="productSpacing"></param>
    /// <param name="deskChairSpacing"></param>
    /// <param name="direction"></param>
    /// <returns></returns>
    public IEnumerator CreateSurroundDeskChair(string mainProGUID, string chairId, int productNumber, int productSpacing, int deskChairSpacing, int direction) {
        // Coroutine: steps up to the first yield run in the calling frame, and layout runs one
        // frame later.
        ShareMethods.shareMethods.AddLogStrMessage("CreateSurroundDeskChair start mainProGUID = " + mainProGUID + " chairId = " + chairId + " productNumber =" + productNumber);
        GameObject mianObj = ShareMethods.GetProductGObj(mainProGUID);
        // If the desk object is not found, nothing is created and only the button check at the end
        // runs.
        if (mianObj != null) {
            FurnitureInfo3D proData = mianObj.GetComponent<FurnitureInfo3D>();
            RoomProductDto product = proData.GetMyProductDto();
            List<RoomProductDto> chairPros = new List<RoomProductDto>();
            // Chair product data comes from CSencesController by id; the first entry of its
            // ModelList supplies sizes, model and makeup ids.
            Products cD3Dto = CSencesController.Instance.fnGetProducts(chairId);

            string productProsubs = string.Empty;
            List<string> productList = new List<string>();
            List<string> createProGUID = new List<string>();
            // A chair with no models, or no chair data, only shows a toast.
            if (cD3Dto != null && cD3Dto.ModelList != null && cD3Dto.ModelList.Count > 0) {
                // Each chair gets a fresh GUID and the placeholder coordinate "1_1_1", and is
                // added to RoomProductDtoList before its real position is known.
                for (int i = 0; i < productNumber; i++) {
                    RoomProductDto roomProductDto = new RoomProductDto();
                    roomProductDto.isMiniVersion = cD3Dto.isMiniVersion;
                    roomProductDto.productID = cD3Dto.ID;
                    roomProductDto.price = cD3Dto.DefaultFinallyPrice;
                    roomProductDto.productPriceID = cD3Dto.DefaultPriceID + string.Empty;
                    roomProductDto.gUID = Guid.NewGuid().ToString();
                    roomProductDto.categoryID = cD3Dto.CategoryID;
                    roomProductDto.DeleteStatus = (int) RoomProductDtoDeleteStatus.current;
                    roomProductDto.FlipStatus = "00";
                    createProGUID.Add(roomProductDto.gUID);
                    // Sizes are stored as three '_'-joined values, the same format
                    // GetDeskLengthAndWidth later splits.
                    roomProductDto.realSize = cD3Dto.ModelList[0].ProductLength + "_" + cD3Dto.ModelList[0].ProductWeight + "_" + cD3Dto.ModelList[0].ProductHeight;
                    roomProductDto.originalSize = cD3Dto.ModelList[0].Length + "_" + cD3Dto.ModelList[0].Weight + "_" + cD3Dto.ModelList[0].Height;
                    roomProductDto.coordinate = 1 + "_" + 1 + "_" + 1;
                    roomProductDto.RoomDtoGuid = product.RoomDtoGuid;
                    if (cD3Dto.ModelList[0].ID != null) {
                        roomProductDto.ModelID = cD3Dto.ModelList[0].ID.ToString();
                    }
                    // A makeup id is copied only when the first makeup entry exists and has a
                    // non-empty ID.
                    if (cD3Dto.ModelList[0].ModelMakeUPList.Count > 0 && !string.IsNullOrEmpty(cD3Dto.ModelList[0].ModelMakeUPList[0].ID)) {
                        roomProductDto.MakeupID = cD3Dto.ModelList[0].ModelMakeUPList[0].ID.ToString();
                    }
                    ShareMethods.currentProgramData.RoomProductDtoList.Add(roomProductDto);
                    // Builds a comma-separated GUID list for the surround relation; three chairs
                    // give "g1,g2,g3".
                    if (i == 0) {
                        productProsubs = roomProductDto.gUID;
                    } 
                    else 
                    {
                        productProsubs = productProsubs + "," + roomProductDto.gUID;
                    }

                    // Each chair gets a 2D loading box and is assigned to the desk's room.
                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn2D(roomProductDto, cD3Dto,false);
                    chairPros.Add(roomProductDto);

                    productList.Add(roomProductDto.gUID);
                    CHouse2D.cHouse2D.SetProductInRoomByGUID(roomProductDto.gUID, roomProductDto.RoomDtoGuid);
                }
                // Pauses one frame; the code after this looks up the 2D objects created in the
                // loop.
                yield return 0;
                ShareMethods.shareMethods.AddLogStrMessage("CreateSurroundDeskChair 1 product.realSize = " + product.realSize + " product.coordinate = " + product.coordinate);
                // Only x and y survive from this parse; length and width are overwritten on the
                // next call. With fewer than two parts, x and y stay 0.
                string[] size = product.realSize.Split('_');
                string[] location = product.coordinate.Split('_');
                double x = 0;
                double y = 0;
                int length = 0;
                int width = 0;
                if (size.Length >= 2 && location.Length >= 2) {
                    x = Convert.ToDouble(location[0]);
                    y = Convert.ToDouble(location[1]);
                    length = (int)Convert.ToDouble(size[0]);
                    width = (int)Convert.ToDouble(size[1]);
                }

                // Replaces length and width with the bounding box of the rotated desk, so a desk
                // turned 90° swaps them.
                GetDeskLengthAndWidth(product, out length, out width);
                Vector2 centerChairPoint = new Vector2();

                // The chair centre sits half the desk extent plus the spacing away from the desk
                // centre, both divided by furnitureScale; e.g. width 800, spacing 100 and scale 10
                // give y + 40 + 10. An unmatched direction leaves it at (0,0).
                if (direction == (int) turnArroundDir.UP) {
                    centerChairPoint = new Vector2((float)x, (float)y + width / ShareMethods.furnitureScale / 2 + deskChairSpacing / ShareMethods.furnitureScale); 
                }
                if (direction == (int) turnArroundDir.DOWN) {
                    centerChairPoint = new Vector2((float)x, (float)y - width / ShareMethods.furnitureScale / 2 - deskChairSpacing / ShareMethods.furnitureScale);
                }
                if (direction == (int)turnArroundDir.LEFT ) {
                    centerChairPoint = new Vector2((float)x - length / ShareMethods.furnitureScale / 2 - deskChairSpacing / ShareMethods.furnitureScale, (float)y);
                }
                if (direction == (int)turnArroundDir.RIGHT) {
                    centerChairPoint = new Vector2((float)x + length / ShareMethods.furnitureScale / 2 + deskChairSpacing / ShareMethods.furnitureScale, (float)y);
                }

                // Several chairs: the layout is done by cHouse2D, then the chairs become a group
                // centred on the midpoint of their extent, stored as "x_y_0".
                if (productNumber > 1 && chairPros.Count > 0) {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateSurroundDeskChair 2 ");
                    cHouse2D.changeAroundyiziRotationwithnew(x, y, length, width, (int)ProNumberType.otherCount, chairPros[0], productSpacing, deskChairSpacing, direction, chairPros);
                    //增加家具环绕组
                    Vector2 minvector = new Vector2();
                    Vector2 maxvector = new Vector2();
                    Vector2 midvector = new Vector2();
                    ShareMethods.shareMethods.getMinAndMaxPointInGroup(null, productList, out minvector, out maxvector, out midvector);

                    ShareMethods.shareMethods.addGroup(productList, null, midvector.x + "_" + midvector.y + "_" + 0);

                    //修改环绕关系
                    ShareMethods.shareMethods.AddOrChangeProAround(null, product, cD3Dto, direction, productNumber, productSpacing * ShareMethods.furnitureScale, deskChairSpacing * ShareMethods.furnitureScale, productProsubs, length, width);
                    // The last groupProductList entry is taken as the group addGroup just added.
                    // The marker is placed at the desk position under houseAnchor first; Unity's
                    // parent setter keeps world position, so it stays on the desk when moved under
                    // the group node.
                    GameObject centerPoint = new GameObject();
                    centerPoint.name = "MainProCenterPoint";
                    int groupCount = ShareMethods.currentProgramData.groupProductList.Count;
                    centerPoint.transform.parent = GlobalObject.houseAnchor.transform;
                    centerPoint.transform.localPosition = mianObj.transform.localPosition;
                    centerPoint.transform.localScale = new Vector3(1, 1, 1);
                    GameObject nodeGObj = ShareMethods.shareMethods.getGroupNodeObjIn2D(ShareMethods.currentProgramData.groupProductList[groupCount - 1].GUID);
                    centerPoint.transform.parent = nodeGObj.transform;
                    ShareMethods.currentProgramData.groupProductList[groupCount - 1].RoomDtoGUID = product.RoomDtoGuid;
                    foreach (RoomProductDto childPro in chairPros) {
                        childPro.RoomDtoGuid = product.RoomDtoGuid;
                    }
                    
                } else if (productNumber == 1 && chairPros.Count > 0) {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateSurroundDeskChair 3 ");
                    GameObject childObj = ShareMethods.GetProductGObj(chairPros[0].gUID);
                    childObj.transform.localPosition = new Vector3(centerChairPoint.x, centerChairPoint.y, childObj.transform.localPosition.z);
                    if (direction == (int) turnArroundDir.DOWN) {
                        childObj.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
                    }
                    if (direction == ((int)turnArroundDir.LEFT)) {
                        childObj.transform.localEulerAngles = new Vector3(0, 0, 90f);
                    }
                    if (direction == ((int)turnArroundDir.RIGHT)) {
                        childObj.transform.localEulerAngles = new Vector3(0, 0, 270f);
                    }
                    // Stored as two parts, "x_y", unlike the three-part placeholder set at
                    // creation.
                    chairPros[0].coordinate = centerChairPoint.x +"_" + centerChairPoint.y;
                    chairPros[0].angle = childObj.transform.localEulerAngles.z;
                    chairPros[0].RoomDtoGuid = product.RoomDtoGuid;
                }
                else 
                {
                    // Reached when productNumber is 0 or negative, so no chair was created.
                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS("椅子数量不正确,请重试",0);
                }
                // In 3D each new chair also gets a 3D loading box, with its data fetched again by
                // GUID.
                if (ShareMethods.is3D) {
                    foreach (string proguid in createProGUID) {
                        RoomProductDto newProductDto = ShareMethods.GetProductDataByGUID(proguid);
                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn3D(newProductDto, cD3Dto);
                    }
                }
            } 
            else if (cD3Dto != null) 
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(cD3Dto.ID + "该椅子没有模型,请使用其它椅子",0);
            } 
            else 
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("椅子数据异常,请联网重试",0);
            }
        }
        // Runs on every path, including when the desk was not found.
        ShareMethods.CheckZuHeBtnShowOrHidden();
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateSurroundDeskChair end ");
    }

    /// <summary>
    /// 获取当前激活的Product的长和宽
    /// </summary>
    /// <param name="product"></param>
    /// <param name="length"></param>
    /// <param name="width"></param>
    public void GetDeskLengthAndWidth(RoomProductDto product, out int length, out int width) {
        // Both realSize and coordinate must have at least two numeric '_'-separated parts, or the
        // indexing below fails.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetDeskLengthAndWidth strat ");
        string[] size = product.realSize.Split('_');
        string[] location = product.coordinate.Split('_');
        float x = (float)Convert.ToDouble(location[0]);
        float y = (float)Convert.ToDouble(location[1]);

        float tmpLength = (float)Convert.ToDouble(size[0]);
        float tmpWidth = (float)Convert.ToDouble(size[1]);

        // The four corners of the desk rectangle, rotated by (360 - angle) degrees in radians
        // around its centre, in scene units (sizes divided by furnitureScale).
        List<Vector2> carPoint = shareMathD.RotateAngleSolveFourVertex(tmpLength / ShareMethods.furnitureScale, tmpWidth / ShareMethods.furnitureScale, new Vector2(x, y), (360 - (float)product.angle) * Mathf.Deg2Rad);
        // Min and max start from the first corner, so the loop only widens them.
        float minX = carPoint[0].x;
        float maxX = carPoint[0].x;
        float minY = carPoint[0].y;
        float maxY = carPoint[0].y;
        for (int i = 0; i < carPoint.Count; i++) {
            if (minX > carPoint[i].x) {
                minX = carPoint[i].x;
            }
            if (maxX < carPoint[i].x) {
                maxX = carPoint[i].x;
            }
            if (minY > carPoint[i].y) {
                minY = carPoint[i].y;
            }
            if (maxY < carPoint[i].y) {
                maxY = carPoint[i].y;
            }
        }
        // The axis-aligned extent is scaled back and truncated; a 1000×500 desk at 45° gives about
        // 1060 for both.
        length = (int)((maxX - minX) * ShareMethods.furnitureScale);
        width = (int)((maxY - minY) * ShareMethods.furnitureScale);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetDeskLengthAndWidth end ");
    }


    /// <summary>
    /// 获取收藏家具组数据
    /// </summary>
    /// <param name="proName"></param>
    public void TapFavoritesGroupData(string proName) {
        // Finds the top-level group that holds the named product, collects its subgroups plus the
        // group itself and the data of every product under it, and sends the LitJson result to the
        // host.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TapFavoritesGroupData strat ");
        HouseGroupProduct currentProduct;
        HouseGroupProduct currentGroup;
        ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(proName, out currentProduct, out currentGroup);
        FavoritesGroup group = new FavoritesGroup();
        group.groupList = ShareMethods.shareMethods.GetGroupSubGroups(currentGroup);
        group.groupList.Add(currentGroup);
        List<string> proGUids = ShareMethods.shareMethods.GetGroupAllSubProduct(currentGroup);
        foreach (string childguid in proGUids) {
            group.groupProList.Add(ShareMethods.GetProductDataByGUID(childguid));
        }
        string jsonvalue = JsonMapper.ToJson(group);
        CSencesController.Instance.fnCurrentGroupData(jsonvalue);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TapFavoritesGroupData 1 jsonvalue =" + jsonvalue);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TapFavoritesGroupData end ");
    }
    /// <summary>
    /// 获取选中红色框家具数据
    /// </summary>
    public void TapCurrentAroundData() {
        // Sends the selected product's rotated footprint (see GetDeskLengthAndWidth) as JSON;
        // nothing is sent when no product is selected.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TapCurrentAroundData start ");
        if (ShareMethods.is3D) {
            // In 3D the selection is CHouse3D's chosen object, whose name is the product GUID.
            if (CHouse3D.cHouse3D.currentChooseProduct != null) {
                RoomProductDto roomProductDto = ShareMethods.GetProductDataByGUID(CHouse3D.cHouse3D.currentChooseProduct.name);
                string[] size = roomProductDto.realSize.Split('_');
                int length = (int)Convert.ToDouble(size[0]);
                int width = (int)Convert.ToDouble(size[1]);
                // The sizes parsed above are replaced by the rotated bounding box.
                GetDeskLengthAndWidth(roomProductDto, out length, out width);
                string jsonvalue = JsonMapper.ToJson(new AroundData() { MainProLength = length, MainProWidth = width });
                CSencesController.Instance.fnCurrentAroundData(jsonvalue);
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TapCurrentAroundData 1 jsonvalue =" + jsonvalue);
            }
        } else {
            // In 2D the data comes from this script's own selection through its FurnitureInfo3D
            // component.
            if (currentChooseProduct != null) {
                FurnitureInfo3D furnitureInfo3D= currentChooseProduct.GetComponent<FurnitureInfo3D>();
                RoomProductDto roomProductDto =furnitureInfo3D.GetMyProductDto();
                string[] size = roomProductDto.realSize.Split('_');
                int length = (int)Convert.ToDouble(size[0]);
                int width = (int)Convert.ToDouble(size[1]);
                GetDeskLengthAndWidth(roomProductDto, out length, out width);
                string jsonvalue = JsonMapper.ToJson(new AroundData() { MainProLength = length, MainProWidth = width });
                CSencesController.Instance.fnCurrentAroundData(jsonvalue);
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TapCurrentAroundData 1 jsonvalue =" + jsonvalue);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TapCurrentAroundData end ");
    }

    void OnDoubleTap(TapGesture gesture) {
        // Taps over an EventSystem UI object are ignored.
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()) return;
        // Double-tap acts only on iPad, MacOS and Windows device types; long-press has no device
        // filter.
        if (ShareMethods.curDeviceType != MyDeviceType.iPad && ShareMethods.curDeviceType != MyDeviceType.MacOS && ShareMethods.curDeviceType != MyDeviceType.Windows) {
            return;
        }
        this.onDoubleTapAndLongPressActive(gesture.Position, false);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap end ");
    }

    void OnLongPress(LongPressGesture gesture) {
        // The long-press flag is set before the shared guards run, even if one of them then
        // returns.
        curIsLongPress = true;
        this.onDoubleTapAndLongPressActive(gesture.Position,true);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnLongPress end ");
    }

    /// <summary>
    /// Shared by double-tap and long-press; each guard returns early, and the numbered logs show
    /// how far a gesture got.
    /// </summary>
    void onDoubleTapAndLongPressActive(Vector2 gesturePosition, bool isLongPress) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap start ");
        if (AccurateDrawShareMathods.current.isForceSetwalllength) return;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 1 ");
        if (WallCenterLineDrawScript.current.isProhibitGesture()) return;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 2 ");
        if (FastLoadShowRoom.current.isFastLoad) return;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 3 ");
        if (ShareMethods.shareMethods.isPauseUnity || this.isBeginFacsimileScanning) return;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 4 ");
        if (CSencesController.Instance.IsLock2Dand3D) return;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 5 ");
        // Moving, pinching, 3D mode or no user control all block the gesture.
        if (isMove || isPinch || ShareMethods.is3D || !IsUserCntrol) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 6 ");
            return;
        }
        if (isDrawRoom)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 7 ");
        if (ShareMethods.shareMethods.isAddProductGroup) return;

        // In cloud-light mode the gesture always ends here. A hit that is not tagged MyLightTag
        // also clears the current 2D draw-line object.
        if (CHouse3D.cHouse3D.isSetCloudLight)
        {
            if (UICamera.lastHit.collider != null)
            {

                if (UICamera.lastHit.collider.CompareTag("MyLightTag"))
                {
                    return;
                }

                if (DrawLineTo2D.current.currentDrawLine2DProductObj != null)
                {
                    DrawLineTo2D.current.currentDrawLine2DProductObj = null;
                }
            }
            return;
        }

        // The thegaia provider sends the tap to AccurateDrawShareMathods and ignores isLongPress;
        // others pass the position and flag on.
        if (ShareMethods.currentProgramData.ProviderType == (int)ProviderType.thegaia)
        {
            AccurateDrawShareMathods.current.OnDoubleTap2D();
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 8 ");
        }
        else
        {
            this.onDoubleTapAndLongPress(gesturePosition, isLongPress); 
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 9 ");
        }
    }
}

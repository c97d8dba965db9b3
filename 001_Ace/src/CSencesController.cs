/*
 * Connects the scene to the host UI and to the local data. Each notification calls ToShell with
 * its method name and string arguments. On mobile that sends the message natively and stops;
 * elsewhere the call falls through to the matching UnityToPC handler, sometimes with extra steps
 * such as closing the loading view. Notifications with no PC branch are dropped off mobile. The
 * command region builds and splits product groups, removes loading boxes and ends facsimile
 * scanning. The database region wraps PCDatabase lookups and splits comma-separated ID strings.
 */
using System.Collections.Generic;
using LitJson;
using Shell;
using UnityEngine;

/// <summary>
/// 通知原生端的消息: 手机/平板端发给原生端(iOS); PC端的原生端在程序内, 每条消息落到 UnityToPC 对应的处理。
/// 产品等数据从本地数据库(PCDatabase)读取。原生端界面发给场景的命令也在这里。
/// </summary>
public class CSencesController
{
    /// <summary>
    /// Created when the type is first used; all callers go through this shared instance.
    /// </summary>
    public static CSencesController Instance = new CSencesController();

    /// <summary>
    /// 锁定3D视图的操作
    /// </summary>
    public bool IsLock3D;
    /// <summary>
    /// 锁定2D和3D视图的操作
    /// </summary>
    public bool IsLock2Dand3D;

    /// <summary>
    /// 手机/平板端把消息发给原生端并返回 true; PC端返回 false, 由 UnityToPC 处理
    /// </summary>
    private static bool ToShell(string method, params string[] args)
    {
        // Every argument travels as a string, so callers convert numbers with ToString first.
        if (Application.isMobilePlatform)
        {
            NativeShell.Send(method, args);
            return true;
        }
        return false;
    }

    #region 通知原生端

    /// <summary>
    /// 提示信息; PC端为 UnityToPC._newAlertCommonToast
    /// </summary>
    public void fnNewAlertCommonToast3DToIOS(string message, int type)
    {
        if (!ToShell("fnNewAlertCommonToast3DToIOS", message, type.ToString()))
        {
            // The PC toast carries only the message; type is not passed on.
            UnityToPC.unityToPC._newAlertCommonToast(JsonMapper.ToJson(new PromptData { message = message }));
        }
    }

    /// <summary>
    /// 选定的户型信息(DesignHouseLayoutInfoData JSON)交给设计; PC端为 UnityToPC._DesignHouseLayoutInfoToPC
    /// </summary>
    public void uiSelectDesignHouseLayoutInfo(string json)
    {
        if (!ToShell("uiSelectDesignHouseLayoutInfo", json))
        {
            UnityToPC.unityToPC._DesignHouseLayoutInfoToPC(json);
        }
    }

    /// <summary>
    /// 方案读取失败; PC端提示已由 fnNewAlertCommonToast3DToIOS 显示, 加载到此结束: UnityToPC._UserSetLoadingView("0")
    /// </summary>
    public void fnAlertMessage(string message)
    {
        if (!ToShell("fnAlertMessage", message))
        {
            // On PC the message is not shown here; this branch only closes the loading view with
            // "0".
            UnityToPC.unityToPC._UserSetLoadingView("0");
        }
    }

    /// <summary>
    /// 画完一面墙(ChangeType JSON)
    /// </summary>
    public void fnDrawDrawWallComplete(string json)
    {
        if (!ToShell("fnDrawDrawWallComplete", json))
        {
            UnityToPC.unityToPC._UserDrawSingleWallEnd(json);
        }
    }

    /// <summary>
    /// 画墙时闭合成了房间
    /// </summary>
    public void fnUserDrawPoint()
    {
        if (!ToShell("fnUserDrawPoint"))
        {
            UnityToPC.unityToPC._UserDrawPointAddedNewRoom();
        }
    }

    /// <summary>
    /// 画完矩形房间
    /// </summary>
    public void fnUserDrawRectRoomEnd(string json)
    {
        if (!ToShell("fnUserDrawRectRoomEnd", json))
        {
            UnityToPC.unityToPC._UserDrawRectRoomEnd(json);
        }
    }

    /// <summary>
    /// 创建了第一个房间
    /// </summary>
    public void fnFristCreateRoomDont()
    {
        // The return value is ignored: on PC this notice goes nowhere.
        ToShell("fnFristCreateRoomDont");
    }

    /// <summary>
    /// 新房间在另一个房间内
    /// </summary>
    public void fnNewRoomInOtherRoom()
    {
        ToShell("fnNewRoomInOtherRoom");
    }

    /// <summary>
    /// 画墙的帮助提示: "0"已有点 "1"未开始画 "2"正在画
    /// </summary>
    public void fnSetDrawWallHelpMessage(string state)
    {
        ToShell("fnSetDrawWallHelpMessage", state);
    }

    /// <summary>
    /// 撤销/重做按钮状态(UndoRedoDisplayStatusData JSON)
    /// </summary>
    public void fnUndoOrRedoDisplayStatus(string json)
    {
        // 撤销和重做也改了方案
        if (PCController.pcController != null)
        {
            // This runs on every platform before the notification whenever a PCController exists.
            PCController.pcController.KeepTemporary();
        }
        if (!ToShell("fnUndoOrRedoDisplayStatus", json))
        {
            UnityToPC.unityToPC._UserUndoRedoDisplayStatus(json);
        }
    }

    /// <summary>
    /// 长按房间: 询问是否删除它
    /// </summary>
    public void fnUserLongpressDeleteRoom()
    {
        if (!ToShell("fnUserLongpressDeleteRoom"))
        {
            UnityToPC.unityToPC._UserLongpressDeleteRoom();
        }
    }

    /// <summary>
    /// 打开的方案(新建或读取)的GUID, 打开的最后一步; PC端新建的方案没有要加载的, 加载提示到此关闭(读取的由 fnLoadHouseEnd 关闭)
    /// </summary>
    public void fnCurrentHouseLayoutGUID(string guid)
    {
        if (!ToShell("fnCurrentHouseLayoutGUID", guid))
        {
            UnityToPC.unityToPC._UserCurrentHouseLayoutGUID(guid);
            // A newly created plan has nothing to load, so the loading view closes here. Plans
            // read from data wait for fnLoadHouseEnd instead.
            if (!DrawRoomScript.drawRoomScript.isLoadHouseFromData) UnityToPC.unityToPC._UserSetLoadingView("0");
        }
    }

    /// <summary>
    /// 保存方案: 方案JSON交给原生端写入数据库; PC端为 UnityToPC._UserHouseSaveToDataBase, 场景这边的保存(加载提示)到此结束
    /// </summary>
    public void fnUserChickEventSaveProgramData(string json)
    {
        if (!ToShell("fnUserChickEventSaveProgramData", json))
        {
            // The loading view closes before the JSON is handed to the save handler.
            UnityToPC.unityToPC._UserSetLoadingView("0");
            UnityToPC.unityToPC._UserHouseSaveToDataBase(json);
        }
    }

    /// <summary>
    /// 进入装修前保存方案
    /// </summary>
    public void fnEnterDecoSaveProgramData(string json)
    {
        if (!ToShell("fnEnterDecoSaveProgramData", json))
        {
            UnityToPC.unityToPC._UserSetLoadingView("0");
            UnityToPC.unityToPC._UserHouseSaveToDataBase(json);
        }
    }

    /// <summary>
    /// 保存时户型没有墙
    /// </summary>
    public void fnUserHouseNull()
    {
        ToShell("fnUserHouseNull");
    }

    /// <summary>
    /// 方案有修改("1"), 原生端记录下来
    /// </summary>
    public void fnModifySaveDataBaseTo(string state)
    {
        ToShell("fnModifySaveDataBaseTo", state);
    }

    /// <summary>
    /// 方案加载完成; PC端关闭加载提示: UnityToPC._UserSetLoadingView("0"), 读取的方案(读取时进了3D)回到2D视图
    /// </summary>
    public void fnLoadHouseEnd()
    {
        if (!ToShell("fnLoadHouseEnd"))
        {
            UnityToPC.unityToPC._UserSetLoadingView("0");
            if (LoadingPanel.loadingPanel != null && LoadingPanel.loadingPanel.BackTo2D)
            {
                // The flag is cleared before Goto2D, so the return to 2D happens once per load.
                LoadingPanel.loadingPanel.BackTo2D = false;
                CHouse3D.cHouse3D.Goto2D();
            }
        }
    }

    public void fnreutrnDownLoadNum2D(int number)
    {
        // Mobile only; on PC the 2D download count is not reported.
        ToShell("fnreutrnDownLoadNum2D", number.ToString());
    }

    /// <summary>
    /// 3D中还在加载的产品数; PC端为 UnityToPC.ShowProgress
    /// </summary>
    public void fnreutrnDownLoadNum3D(int number)
    {
        if (!ToShell("fnreutrnDownLoadNum3D", number.ToString()))
        {
            // The PC progress display receives the count as a string.
            UnityToPC.unityToPC.ShowProgress(number.ToString());
        }
    }

    public void fnUserClickMapGoto3D()
    {
        if (!ToShell("fnUserClickMapGoto3D"))
        {
            UnityToPC.unityToPC._ClickMapGoto3D();
        }
    }

    /// <summary>
    /// 回到了2D视图
    /// </summary>
    public void fnUserClickMapGoto2D()
    {
        if (!ToShell("fnUserClickMapGoto2D"))
        {
            UnityToPC.unityToPC._ClickMapGoto2D();
        }
    }

    /// <summary>
    /// 点击场景时关闭原生端界面
    /// </summary>
    public void fnTwoClickCloseIOSUI(string state)
    {
        if (!ToShell("fnTwoClickCloseIOSUI", state))
        {
            UnityToPC.unityToPC._UserTwoClickCloseToIOSUI(state);
        }
    }

    public void fnUserChickRoomEvent2D(string json)
    {
        if (!ToShell("fnUserChickRoomEvent2D", json))
        {
            UnityToPC.unityToPC._UserRoomChickMessage2D(json);
        }
    }

    public void fnUserChickWindowEvent2D(string json)
    {
        if (!ToShell("fnUserChickWindowEvent2D", json))
        {
            UnityToPC.unityToPC._UserWindowAndDoorChickMessage2D(json);
        }
    }

    public void fnUserChickEvent2D(string json)
    {
        if (!ToShell("fnUserChickEvent2D", json))
        {
            UnityToPC.unityToPC._UserHouseChickMessage2D(json);
        }
    }

    /// <summary>
    /// 3D中双击家具(DoubleClickProduct JSON)
    /// </summary>
    public void fnUserChickEvent3D(string json)
    {
        if (!ToShell("fnUserChickEvent3D", json))
        {
            UnityToPC.unityToPC._UserHouseChickEvent3D(json);
        }
    }

    /// <summary>
    /// 3D中双击门窗(ChangeType JSON)
    /// </summary>
    public void fnUserChickWindowEvent3D(string json)
    {
        if (!ToShell("fnUserChickWindowEvent3D", json))
        {
            UnityToPC.unityToPC._UserWindowAndDoorChickMessage3D(json);
        }
    }

    /// <summary>
    /// 3D中双击垭口(ChangeType JSON)
    /// </summary>
    public void fnUserChickHoleEvent3D(string json)
    {
        if (!ToShell("fnUserChickHoleEvent3D", json))
        {
            UnityToPC.unityToPC._UserHouseChickHoleMessage3D(json);
        }
    }

    /// <summary>
    /// 3D中双击墙面、地面或天花(ChangeType JSON)
    /// </summary>
    public void fnUserChickWallDecor3D(string json)
    {
        if (!ToShell("fnUserChickWallDecor3D", json))
        {
            UnityToPC.unityToPC._UserHouseChickWallDecorMessage3D(json);
        }
    }

    /// <summary>
    /// 3D中双击腰线(ChangeType JSON)
    /// </summary>
    public void fnYaoXianMessage(string json)
    {
        if (!ToShell("fnYaoXianMessage", json))
        {
            UnityToPC.unityToPC._UserYaoXianMessageToiOS(json);
        }
    }

    /// <summary>
    /// 3D中双击踢脚线或顶角线: "产品ID_高度"
    /// </summary>
    public void fnTiJiaoXianMessage(string value)
    {
        if (!ToShell("fnTiJiaoXianMessage", value))
        {
            UnityToPC.unityToPC._UserHouseChickTiJiaoXianAndDingXian(value);
        }
    }

    public void fnUserClickPinHuaEvent2D(string json)
    {
        if (!ToShell("fnUserClickPinHuaEvent2D", json))
        {
            UnityToPC.unityToPC._UserDoubleClickPinHua(json);
        }
    }

    public void fnDoubleClickPros(string json)
    {
        if (!ToShell("fnDoubleClickPros", json))
        {
            UnityToPC.unityToPC._UserHouseDoubleClickProsMessage2D(json);
        }
    }

    /// <summary>
    /// 2D视图拖动产品松开: "产品ID_x_y"
    /// </summary>
    public void fnUserReleaseEvent2D(string value)
    {
        ToShell("fnUserReleaseEvent2D", value);
    }

    public void returnRoomStyleAndTypeID3DTOIOS(string json)
    {
        if (!ToShell("returnRoomStyleAndTypeID3DTOIOS", json))
        {
            UnityToPC.unityToPC._UserReturnRoomStyleAndTypeID(json);
        }
    }

    public void fnClickSun(string json)
    {
        if (!ToShell("fnClickSun", json))
        {
            UnityToPC.unityToPC._UserClickSun(json);
        }
    }

    public void fnClickLight(string json)
    {
        if (!ToShell("fnClickLight", json))
        {
            UnityToPC.unityToPC._UserClickLight(json);
        }
    }

    public void fnCloseCeilingDrawView()
    {
        if (!ToShell("fnCloseCeilingDrawView"))
        {
            UnityToPC.unityToPC._UserCloseCeilingDrawView();
        }
    }

    public void fnBoDaXianMessage(string state)
    {
        if (!ToShell("fnBoDaXianMessage", state))
        {
            UnityToPC.unityToPC._UserBoDaXianMessageToiOS(state);
        }
    }

    /// <summary>
    /// 3D中双击天花分区(分区的JSON); PC端为 UnityToPC._UserDoubleCeilingPartitionModify
    /// </summary>
    public void fnDoubleCeilingPartitionModify(string json)
    {
        if (!ToShell("fnDoubleCeilingPartitionModify", json))
        {
            UnityToPC.unityToPC._UserDoubleCeilingPartitionModify(json);
        }
    }

    /// <summary>
    /// 开始手绘波打线; PC端为 UnityToPC._UserCreateBoDaXianMessageToiOS
    /// </summary>
    public void fnCreateBoDaXianMessage()
    {
        if (!ToShell("fnCreateBoDaXianMessage"))
        {
            UnityToPC.unityToPC._UserCreateBoDaXianMessageToiOS();
        }
    }

    public void fnHandBoDaXianComplete(string state)
    {
        if (!ToShell("fnHandBoDaXianComplete", state))
        {
            UnityToPC.unityToPC._UserHandBoDaXianComplete(state);
        }
    }

    public void fnDeleteLoadingBoxMessage()
    {
        if (!ToShell("fnDeleteLoadingBoxMessage"))
        {
            UnityToPC.unityToPC._UserDeleteLoadingBoxMessage();
        }
    }

    public void fnCurrentAroundData(string json)
    {
        if (!ToShell("fnCurrentAroundData", json))
        {
            UnityToPC.unityToPC._UserCurrentAroundData(json);
        }
    }

    public void fnCurrentGroupData(string json)
    {
        if (!ToShell("fnCurrentGroupData", json))
        {
            UnityToPC.unityToPC.__UserCurrentGroupData(json);
        }
    }

    /// <summary>
    /// 组合按钮显示("1")或隐藏
    /// </summary>
    public void fnSetZuHeBtnShowOrHidden(string state)
    {
        if (!ToShell("fnSetZuHeBtnShowOrHidden", state))
        {
            UnityToPC.unityToPC._UserSetZuHeBtnShowOrHidden(state);
        }
    }

    /// <summary>
    /// 拖进场景的产品是否没有放下("true"没放下, 拖的图留着)
    /// </summary>
    public void fnUserDragProDontAddLocal(string state)
    {
        if (!ToShell("fnUserDragProDontAddLocal", state))
        {
            UnityToPC.unityToPC._UserDragProDontAddLocal(state);
        }
    }

    public void fnSetRenderListButtonStatusToiOS(string state)
    {
        ToShell("fnSetRenderListButtonStatusToiOS", state);
    }

    public void fnSetBatchChangeTexturesBtnStatus(string state)
    {
        ToShell("fnSetBatchChangeTexturesBtnStatus", state);
    }

    public void fnReturnBatchChangeReturnTextures(string json)
    {
        ToShell("fnReturnBatchChangeReturnTextures", json);
    }

    /// <summary>
    /// 删除方案的效果图
    /// </summary>
    public void fnDeleteHouseImage(List<string> imageGuids)
    {
        // imageGuids must not be null. An empty list sends an empty string.
        ToShell("fnDeleteHouseImage", string.Join(",", imageGuids.ToArray()));
    }

    public void fnLoadFacsimileImageEnd()
    {
        if (!ToShell("fnLoadFacsimileImageEnd"))
        {
            UnityToPC.unityToPC._UserLoadFacsimileImageEnd();
        }
    }

    /// <summary>
    /// 拖动临摹比例尺结束: "x_y"
    /// </summary>
    public void fnDrawFacsimileComplete(string value)
    {
        if (!ToShell("fnDrawFacsimileComplete", value))
        {
            UnityToPC.unityToPC._UserDrawFacsimileComplete(value);
        }
    }

    public void fnFacsimileRealScaleEnd(string json)
    {
        if (!ToShell("fnFacsimileRealScaleEnd", json))
        {
            UnityToPC.unityToPC._UserFacsimileRealScaleEnd(json);
        }
    }

    /// <summary>
    /// 智能摆放不能进行: "0" 房间里没有门窗, "2" 没有拖到房间里; PC端为 UnityToPC._UserReturnIsApplyNoopsuchePut
    /// </summary>
    public void fnReturnIsApplyNoopsuchePut(string state)
    {
        if (!ToShell("fnReturnIsApplyNoopsuchePut", state))
        {
            UnityToPC.unityToPC._UserReturnIsApplyNoopsuchePut(state);
        }
    }

    /// <summary>
    /// 房间里已有家具, 问是否继续智能摆放: "1" 清空家具, "2" 并修改房间功能, "3" 并修改风格
    /// </summary>
    public void fnReturniOSAiRoomHaveDataIsContinue(string state)
    {
        if (!ToShell("fnReturniOSAiRoomHaveDataIsContinue", state))
        {
            UnityToPC.unityToPC._UserReturniOSAiRoomHaveDataIsContinue(state);
        }
    }

    /// <summary>
    /// 智能摆放后智能房间里没有用上的产品(returnUnuserdProducts JSON)
    /// </summary>
    public void fnReturnUnuserdProducts(string json)
    {
        if (!ToShell("fnReturnUnuserdProducts", json))
        {
            UnityToPC.unityToPC._UserReturnUnuserdProducts(json);
        }
    }

    /// <summary>
    /// 智能摆放结束
    /// </summary>
    public void fnReturnAiRoomComplete()
    {
        if (!ToShell("fnReturnAiRoomComplete"))
        {
            UnityToPC.unityToPC._UserReturnAiRoomComplete();
        }
    }

    #endregion

    #region 原生端界面发给场景的命令

    public void fnCheckCloudPanorama(string value)
    {
    }

    /// <summary>
    /// 组合选好了: 选中的产品(在组合中的带上它的最上级组合)组成一个新组合, 在它们的中心; 不到两样时提示. 之后退出组合状态.
    /// </summary>
    public void fnAddGroupOK(string value)
    {
        ShareMethods share = ShareMethods.shareMethods;
        List<string> products = new List<string>();
        List<HouseGroupProduct> groups = new List<HouseGroupProduct>();
        List<Vector2> points = new List<Vector2>();
        // Each selected object is named by its product GUID.
        foreach (GameObject obj in share.currentGroupObjs)
        {
            RoomProductDto pro = obj == null ? null : ShareMethods.GetProductDataByGUID(obj.name);
            // Objects without product data, and deleted products, are skipped and add no point to
            // the centre.
            if (pro == null || pro.DeleteStatus == 1)
            {
                continue;
            }
            HouseGroupProduct group, level1Group;
            // A product inside a group adds its top-level group only once. Example: two products
            // from the same group count as one unit.
            share.GetProductInGroupAndLevel1Group(pro.gUID, out group, out level1Group);
            if (level1Group == null)
            {
                products.Add(pro.gUID);
            }
            else if (!groups.Contains(level1Group))
            {
                groups.Add(level1Group);
            }
            // Every valid object adds its point, including group members, so the centre covers all
            // selected items. The houseAnchor-local x and y serve as plan coordinates.
            Vector3 p = GlobalObject.houseAnchor.transform.InverseTransformPoint(obj.transform.position);
            points.Add(new Vector2(p.x, p.y));
        }
        // At least two distinct units are required. Two products from one group give a count of 1,
        // show the toast and leave grouping mode.
        if (products.Count + groups.Count < 2)
        {
            fnNewAlertCommonToast3DToIOS("请选择至少两个产品", 0);
            fnOpenOrCloseAddGroup("1");
            return;
        }
        // points is never empty here, because a count of at least two means at least two objects
        // passed the checks.
        Vector2 min = points[0], max = points[0];
        foreach (Vector2 p in points)
        {
            min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
            max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
        }
        // This is the centre of the bounding box, not the average. Example: points (0,0), (2,0)
        // and (10,4) give (5,2).
        Vector2 center = (min + max) / 2f;
        share.addGroup(products, groups, center.x + "_" + center.y + "_0");
        // This assumes addGroup appends the new group to the end of groupProductList.
        HouseGroupProduct added = ShareMethods.currentProgramData.groupProductList[ShareMethods.currentProgramData.groupProductList.Count - 1];
        // The undo record is written after the group exists and holds the new group plus the
        // groups it absorbed.
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.AddGroup, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, added, null, groups);
        fnOpenOrCloseAddGroup("1");
    }

    /// <summary>
    /// 组合状态: "0"开始(在户型上框选产品), "1"结束; 选中的产品的颜色复原
    /// </summary>
    public void fnOpenOrCloseAddGroup(string state)
    {
        ShareMethods share = ShareMethods.shareMethods;
        // Any state other than "0" ends grouping mode.
        share.isAddProductGroup = state == "0";
        foreach (GameObject obj in share.currentGroupObjs)
        {
            // Only UITexture objects get their tint reset. The list is cleared in both states, so
            // starting a new selection also drops the old one.
            if (obj != null && obj.GetComponent<UITexture>() != null)
            {
                obj.GetComponent<UITexture>().color = Color.white;
            }
        }
        share.currentGroupObjs.Clear();
    }

    /// <summary>
    /// 删除产品的加载框(没加载完的产品)
    /// </summary>
    public void DeleteLoadingBoxToU3d()
    {
        DownloadAndCreateAssect assect = DownloadAndCreateAssect.downloadAndCreateAssect;
        // The box object may already be gone; the waiting entry for currentChooseBox is removed
        // either way.
        GameObject box = ShareMethods.GetProductGObj(assect.currentChooseBox);
        if (box != null)
        {
            ChangeProduct.Instance.DeleteFurniture(box, true, false);
        }
        assect.waitingLoadDic.Destroy(assect.currentChooseBox);
    }

    /// <summary>
    /// 确定拆分组合: 选中的产品(3D 中为 3D 选中的)所在的最上级组合拆开
    /// </summary>
    public void ConfirmSplitGroupToU3d()
    {
        // The selection comes from the 3D view or the 2D plan, depending on which view is active.
        GameObject chosen = ShareMethods.is3D ? DrawWallSizeInfo.current.currentXNT : DrawRoomScript.drawRoomScript.currentChooseProduct;
        HouseGroupProduct group = null, level1Group = null;
        if (chosen != null)
        {
            ShareMethods.shareMethods.GetProductInGroupAndLevel1Group(chosen.name, out group, out level1Group);
        }
        // Nothing happens when the chosen product is not in a group. The undo record is written
        // before deleteGroup so it captures the group before removal.
        if (level1Group != null)
        {
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.SplitGroup, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, level1Group, null, null);
            ShareMethods.shareMethods.deleteGroup(level1Group);
        }
    }

    /// <summary>
    /// 临摹扫描结束: "1"确定 "2"清除扫描出的户型; 之后又可以点选和拖动(ReadOpenCVJson 扫描时禁止)
    /// </summary>
    public void closeFacsimileScanningStatus(string state)
    {
        // Only "2" clears the scanned layout; any state ends scanning so that picking and dragging
        // work again.
        if (state == "2")
        {
            DrawRoomScript.drawRoomScript.clearOpenCVData();
        }
        DrawRoomScript.drawRoomScript.isBeginFacsimileScanning = false;
    }

    /// <summary>
    /// 临摹图扫描出的户型JSON(ScanningDto, 上传图片的像素坐标)
    /// </summary>
    public void facsimileScanningEnd(string json)
    {
        DrawRoomScript.drawRoomScript.ReadOpenCVJson(json);
    }

    #endregion

    #region 本地数据库

    public Products fnGetProducts(string productID)
    {
        // A null or empty ID returns null without querying the database.
        return string.IsNullOrEmpty(productID) ? null : fnGetProductsByIDs(new List<string> { productID }).GetProductDto(productID);
    }

    public Dictionary<string, Products> fnGetProductsByIDs(List<string> productIDs)
    {
        return PCDatabase.pcDatabase.GetProducts(productIDs);
    }

    /// <param name="productIDs">逗号分隔的产品ID</param>
    public void GetProductInfoByProducts(string productIDs, out Dictionary<int, Products> products)
    {
        products = new Dictionary<int, Products>();
        foreach (Products item in fnGetProductsByIDs(new List<string>(productIDs.Split(','))).Values)
        {
            // Keys are the parsed product IDs: a non-numeric ID throws, and a repeated ID keeps
            // the last record.
            products[int.Parse(item.ID)] = item;
        }
    }

    public ProductModels fnGetProductModels(string modelID)
    {
        ProductModels model;
        // A null modelID is looked up as an empty-string key, because TryGetValue rejects a null
        // key.
        return fnGetProductModelsByIDs(new List<string> { modelID }).TryGetValue(modelID ?? string.Empty, out model) ? model : null;
    }

    public Dictionary<string, ProductModels> fnGetProductModelsByIDs(List<string> modelIDs)
    {
        return PCDatabase.pcDatabase.GetProductModels(modelIDs);
    }

    public ProductModelTextures fnGetProductModelTextures(string makeupID)
    {
        ProductModelTextures texture;
        // The whole makeupID string is the lookup key. If it contains commas, several textures are
        // fetched but none matches, and the result is null.
        return fnGetProductModelTexturesListProductIDs(makeupID).TryGetValue(makeupID ?? string.Empty, out texture) ? texture : null;
    }

    /// <param name="makeupIDs">逗号分隔的材质ID</param>
    public Dictionary<string, ProductModelTextures> fnGetProductModelTexturesListProductIDs(string makeupIDs)
    {
        // A null string is treated as empty, and Split then yields one empty ID.
        return PCDatabase.pcDatabase.GetModelTextures(new List<string>((makeupIDs ?? string.Empty).Split(',')));
    }

    /// <param name="productIDs">逗号分隔的产品ID</param>
    public List<ProductPriceOptionDetails> fnGetD3ProductPriceOptionDetailByProductIDs(string productIDs)
    {
        // productIDs must not be null; splitting it keeps empty entries from doubled commas.
        return PCDatabase.pcDatabase.GetPriceOptionDetails(new List<string>(productIDs.Split(',')));
    }

    /// <param name="productIDs">逗号分隔的产品ID</param>
    public List<Products> fnGetProductPriceAndDetails(string productIDs)
    {
        // The list follows the dictionary's value order, not the order of the input IDs.
        return new List<Products>(fnGetProductsByIDs(new List<string>(productIDs.Split(','))).Values);
    }

    /// <summary>
    /// 智能房间(AIRoomPanel 从服务器取得后存入本地数据库), 没有时为 null
    /// </summary>
    public MyDBAIRoomData fnGetAIRoomData(string guid)
    {
        return PCDatabase.pcDatabase.GetAIRoom(guid);
    }

    /// <summary>
    /// 用户图库(本地数据库)里的自定义图片, 没有时为 null
    /// </summary>
    public UserCustomImage fnGetUserCustomImageLocal(string imageGUID)
    {
        return PCDatabase.pcDatabase.GetUserCustomImage(imageGUID);
    }

    /// <summary>
    /// 墙的种类
    /// </summary>
    public void fnWallCategorys(out List<string> wallCategorys)
    {
        wallCategorys = new List<string>();
    }

    /// <summary>
    /// 方案的效果图
    /// </summary>
    public List<D3ProductScreenshotRelationshipDto> fnGetHouseImageByHouseGUID(string houseGUID)
    {
        return new List<D3ProductScreenshotRelationshipDto>();
    }

    /// <param name="imageGuids">逗号分隔的效果图GUID</param>
    /// <returns>GUID 到小图地址</returns>
    public Dictionary<string, string> fnGetNoSmallImgHouseImageByGUIDs(string imageGuids)
    {
        return new Dictionary<string, string>();
    }

    /// <summary>
    /// 方案的GUID是否需要重新生成
    /// </summary>
    public bool fnCheckHouseNeedFixGUID(string houseGUID)
    {
        return false;
    }

    /// <summary>
    /// 方案所在的位置
    /// </summary>
    public HouseSolutionArea fnGetHouseSolution(string solutionGUID)
    {
        return PCDatabase.pcDatabase.GetLocation(solutionGUID);
    }

    #endregion
}

/*
 * Receives string commands from the native host and routes each one to the design scene's shared
 * objects (DrawRoomScript, CHouse3D, DragProductToU3D, AIRoomFurnishing), and sends requests back
 * to the native host. The static request methods check Application.isMobilePlatform. On mobile
 * they pass a command name to NativeShell.Send; on PC the same request goes to
 * UnityToPC.unityToPC, and some requests exist on mobile only. A save runs as a coroutine on
 * DrawRoomScript, and its handle is kept in saveProgramData so that fnClearCurrentProgramData can
 * wait in AfterSave for the save and for the naming window before it reloads or resets. Every
 * payload is a string: "1"/"0" flags, "x_y" screen points, or JSON read with LitJson.
 */
using System.Collections;
using LitJson;
using Shell;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 原生端发给设计场景的命令, 以及对原生端的请求(定位、加载提示、返回原生界面)。PC端的原生端在程序内(UnityToPC)。
/// </summary>
public class CUserInterface
{
    /// <summary>
    /// Shared instance that keeps saveProgramData between a save and a later clear.
    /// </summary>
    public static CUserInterface userInterface = new CUserInterface();

    /// <summary>
    /// 正在进行的保存(fnModifySaveDataBase), 离开设计前等它结束
    /// </summary>
    public Coroutine saveProgramData;

    /// <summary>
    /// "true"开始定位, "false"停止; 原生端以 GeteLocalPos(json) 返回结果。PC端没有定位。
    /// </summary>
    public static void StartLocation(string start)
    {
        if (Application.isMobilePlatform)
        {
            NativeShell.Send("StartLocation", start);
        }
    }

    /// <summary>
    /// 返回原生端的上一层界面; PC端为 UnityToPC.__BackToIosView: 回到首页场景
    /// </summary>
    public static void fnBackToIosView()
    {
        if (Application.isMobilePlatform)
        {
            NativeShell.Send("fnBackToIosView");
            // The return stops the mobile path from also running the PC call below.
            return;
        }
        UnityToPC.unityToPC.__BackToIosView();
    }

    /// <summary>
    /// 加载提示: "1"打开 "0"关闭; PC端为 UnityToPC._UserSetLoadingView
    /// </summary>
    public static void fnSetLoading(string state)
    {
        if (Application.isMobilePlatform)
        {
            NativeShell.Send("fnSetLoading", state);
            return;
        }
        UnityToPC.unityToPC._UserSetLoadingView(state);
    }

    /// <summary>
    /// 另存为新方案后的方案JSON; PC端为 UnityToPC._UserReturnSaveAsNewHouse
    /// </summary>
    public static void fnReturnSaveAsNewHousetoIOS(string json)
    {
        if (Application.isMobilePlatform)
        {
            NativeShell.Send("fnReturnSaveAsNewHousetoIOS", json);
            return;
        }
        UnityToPC.unityToPC._UserReturnSaveAsNewHouse(json);
    }

    /// <summary>
    /// 向原生端查询可用内存
    /// </summary>
    public static void fnGetMemoryToIOS()
    {
        // Mobile only; on PC nothing is sent and no reply is expected.
        if (Application.isMobilePlatform)
        {
            NativeShell.Send("fnGetMemoryToIOS");
        }
    }

    /// <summary>
    /// 向原生端查询贴图质量
    /// </summary>
    public static void fnGetTextureQuality()
    {
        if (Application.isMobilePlatform)
        {
            NativeShell.Send("fnGetTextureQuality");
        }
    }

    /// <summary>
    /// 设计场景的通用命令: "DrawHouse" 画墙, "DrawRoom" 画矩形房间(精确户型: 两者都点画房间), "Goto3D" 进入选中房间的3D, "Goto3DHome" 鸟瞰图, "Goto2D" 回到2D,
    /// "OpenSetLight"/"CloseSetLight" 打开/关闭3D中当前房间的灯光设置
    /// </summary>
    public void fnCommonFromIOS(string command)
    {
        // Unknown commands match no case and are ignored.
        switch (command)
        {
            case "DrawHouse":
            case "DrawRoom":
                // 精确户型(ProviderVersion 2, ProviderType 2)的房间逐点点画, 从入户门所在的第一面墙开始(画墙也是)
                if (ShareMethods.currentProgramData.ProviderVersion == 2 && ShareMethods.currentProgramData.ProviderType == 2)
                {
                    // Only the flag is set here; for precise layouts neither Begin method is
                    // called, whichever of the two commands arrived.
                    DrawRoomScript.drawRoomScript.isDrawRoom = true;
                }
                else if (command == "DrawHouse")
                {
                    DrawRoomScript.drawRoomScript.BeginDrawRoom();
                }
                else
                {
                    DrawRoomScript.drawRoomScript.BeginRectDrawRoom();
                }
                break;
            case "Goto3D":
                DrawRoomScript.drawRoomScript.Goto3DClickDown();
                break;
            case "Goto3DHome":
                DrawRoomScript.drawRoomScript.Goto3DHomeClickDown();
                break;
            case "Goto2D":
                CHouse3D.cHouse3D.Goto2D();
                break;
            case "OpenSetLight":
                CHouse3D.cHouse3D.SetCloudLight(true);
                break;
            case "CloseSetLight":
                CHouse3D.cHouse3D.SetCloudLight(false);
                break;
        }
    }

    /// <summary>
    /// 本地数据库的位置; PC端的数据库就是 PCDatabase.pcDBPath
    /// </summary>
    public void fnSetDataBase(string path)
    {
    }

    /// <summary>
    /// 是否记录日志
    /// </summary>
    public void fnSaveLogSet(string state)
    {
    }

    /// <summary>
    /// 打开方案: houseLayoutJson 为方案(HouseLayoutSolutionDto JSON), 为空时新建方案, 按选定的户型信息
    /// (PCController.curDesignInfoDataJson)建立户型或开始画墙; 方案属于当前选中的客户。
    /// </summary>
    public void fnLoadProgectList(string houseLayoutJson)
    {
        if (string.IsNullOrEmpty(houseLayoutJson))
        {
            // 新建方案(新设计、户型)如同程序刚开始, 不沿用上一个方案的 id 和 GUID, 否则保存时覆盖它
            ShareMethods.currentProgramData = new HouseLayoutSolutionDto();
        }
        // Everything goes to setHouseJsonToU3D as one JSON object. Each null input is written as
        // an empty string, so every key is always present.
        JsonData play = new JsonData();
        play["houseLayoutSolutionData"] = houseLayoutJson ?? string.Empty;
        play["HouseLayoutSolutionName"] = PCController.curHouseLayoutName ?? string.Empty;
        play["DesignInfoDataJson"] = PCController.curDesignInfoDataJson ?? string.Empty;
        // 1手绘 2快速设计
        play["ProviderVersion"] = string.IsNullOrEmpty(PCController.curDesignInfoDataJson) ? 1 : JsonMapper.ToObject<DesignHouseLayoutInfoData>(PCController.curDesignInfoDataJson).ProvideVersion;
        string clientJson = ZFTools.GetCurSelectClientDataJsonStr();
        // An empty client string and a client whose GUID is null both give an empty ClientGUID.
        play["ClientGUID"] = string.IsNullOrEmpty(clientJson) ? string.Empty : JsonMapper.ToObject<ClientsResponseData>(clientJson).GUID ?? string.Empty;
        DrawRoomScript.drawRoomScript.setHouseJsonToU3D(play.ToJson(), false);
    }

    /// <summary>
    /// 保存当前方案: 场景把方案JSON交给 CSencesController.fnUserChickEventSaveProgramData
    /// </summary>
    public void fnModifySaveDataBase(string isEnterDeco)
    {
        DrawRoomScript drawRoomScript = DrawRoomScript.drawRoomScript;
        // Only the string "1" gives true; any other value, including null, gives false. The handle
        // is kept so AfterSave can wait for this save; a second call replaces it, so only the
        // latest save is awaited.
        saveProgramData = drawRoomScript.StartCoroutine(drawRoomScript.SaveProgramDataToJson(isEnterDeco == "1"));
    }

    /// <summary>
    /// 清除当前方案: "ClearView" 保存结束后重新打开设计场景, 新建方案(PC端临摹时在当前场景清除户型); "QuitUnity" 离开设计(场景随后关闭)。
    /// 方案的修改记录随之清除, 下一个方案没有修改时离开不再询问保存。清除结束告诉原生端(UnityToPC._UserClearCurrentProgramDataEnd)。
    /// </summary>
    public void fnClearCurrentProgramData(string type)
    {
        // These resets, and DeleteTemporary, run for every type, including "QuitUnity", which has
        // no other step here.
        CHouse2D_UndoAndRedo.isRecordHave2D = false;
        CHous3D_UndoAndRedo.isRecordHave3D = false;
        PCController.pcController.DeleteTemporary();
        // Facsimile mode is read only on PC. It is read now, before AfterSave waits, so the
        // callback acts on the state at the time of the call.
        bool facsimile = !Application.isMobilePlatform && UIBaseManger.GetWindow<TopOpratePanel>().fascimlie;
        if (type == "ClearView")
        {
            // The action runs in a coroutine on DrawRoomScript after any pending save and the
            // naming window have finished, so the scene reload cannot cut off a save in progress.
            DrawRoomScript.drawRoomScript.StartCoroutine(AfterSave(() =>
            {
                if (facsimile)
                {
                    DrawRoomScript.drawRoomScript.clearOpenCVData();
                    // 临摹的户型是新的方案, 保存时不覆盖清除前的方案
                    ShareMethods.currentProgramData.id = 0;
                    ShareMethods.currentProgramData.gUID = System.Guid.NewGuid().ToString();
                    // In facsimile mode the end notice is sent here, after the wait, and the check
                    // below skips it.
                    UnityToPC.unityToPC._UserClearCurrentProgramDataEnd();
                    return;
                }
                // Cleared before scene 1 loads, so no layout JSON is carried into the reloaded
                // scene.
                PCController.curHouseLayoutJson = null;
                SceneManager.LoadScene(1);
            }));
        }
        // On PC the notice is sent at once in every case except facsimile ClearView. For a
        // non-facsimile ClearView it is therefore sent before the delayed reload. Mobile sends no
        // notice here.
        if (!Application.isMobilePlatform && !(facsimile && type == "ClearView"))
        {
            UnityToPC.unityToPC._UserClearCurrentProgramDataEnd();
        }
    }

    /// <summary>
    /// 等正在进行的保存结束后执行; 没有选中客户时保存打开 SaveClientSolutionPanel 给方案命名, 也等它关闭
    /// </summary>
    public IEnumerator AfterSave(System.Action action)
    {
        // A null handle means no save has started since the last wait, so nothing is awaited.
        if (saveProgramData != null)
        {
            yield return saveProgramData;
            // Cleared so a later clear does not wait on a finished coroutine again.
            saveProgramData = null;
        }
        // Checked once per frame until the window is inactive. GetWindow is called again on every
        // frame, so the check always sees the window's current state.
        while (UIBaseManger.GetWindow<SaveClientSolutionPanel>().gameObject.activeSelf)
        {
            yield return null;
        }
        action();
    }

    /// <summary>
    /// 2D编辑(ChangeType JSON), 例如删除墙、删除房间
    /// </summary>
    public void fnModify2DWall(string json)
    {
        DrawRoomScript.drawRoomScript.Modification2DHouseParams(json);
    }

    /// <summary>
    /// 修改选中墙的厚度(mm), 记入撤销
    /// </summary>
    public void fnChangeWallThickness(string thickness)
    {
        // float.Parse uses the current culture and throws on text that is not a number.
        DrawRoomScript.drawRoomScript.ChangeWallThickness(float.Parse(thickness), true);
    }

    /// <summary>
    /// 3D门窗修改(ChangeType JSON: sure/delete/mirror_3DDoorAndWindow)
    /// </summary>
    public void fnModifyDoorAndWindow3D(string json)
    {
        CHouse3D.cHouse3D.Modification3DDoorAndWindow(json);
    }

    /// <summary>
    /// 3D家具与腰线修改(ChangeType JSON)
    /// </summary>
    public void fnModifyProduce3D(string json)
    {
        CHouse3D.cHouse3D.Modification3DHouseParams(json);
    }

    /// <summary>
    /// 3D踢脚线/顶角线: 高度(毫米)或 "Delete"
    /// </summary>
    public void fnChangeTiJiaoXianAndDingXian(string value)
    {
        CHouse3D.cHouse3D.ChangeTiJiaoXianAndDingXian(value);
    }

    /// <summary>
    /// 多个家具中选中一个(产品GUID): 同双击这个家具
    /// </summary>
    public void fnSelectDoubleClickFurGUIDToU3D(string guid)
    {
        // The GUID is looked up in the 3D or the 2D objects, depending on ShareMethods.is3D. If it
        // is not found in the current view, nothing happens.
        if (ShareMethods.is3D && ShareMethods.GetProduct3DGObj(guid) != null)
        {
            CHouse3D.cHouse3D.SendFurniture3D(ShareMethods.GetProduct3DGObj(guid));
        }
        else if (!ShareMethods.is3D && ShareMethods.GetProductGObj(guid) != null)
        {
            DrawRoomScript.drawRoomScript.doubleTapFurniture(ShareMethods.GetProductGObj(guid), false);
        }
    }

    /// <summary>
    /// 桌子周围摆椅子(JSON: mainProGUID 桌子, chairId 椅子产品, productNumber 把数, productSpacing 椅子间距, deskChairSpacing 离桌距离(毫米),
    /// direction 哪一边 turnArroundDir)
    /// </summary>
    public void fnCreateSurroundDeskChair(string json)
    {
        // Each cast throws if its key is missing or holds another JSON type. The five numeric
        // fields must be JSON integers, not strings or decimals.
        JsonData data = JsonMapper.ToObject(json);
        DrawRoomScript drawRoomScript = DrawRoomScript.drawRoomScript;
        drawRoomScript.StartCoroutine(drawRoomScript.CreateSurroundDeskChair((string)data["mainProGUID"], (string)data["chairId"], (int)data["productNumber"],
            (int)data["productSpacing"], (int)data["deskChairSpacing"], (int)data["direction"]));
    }

    /// <summary>
    /// 开始拖动产品: 产品GUID或ID
    /// </summary>
    public void fnDragProduce2DStart(string id)
    {
        DragProductToU3D.dragProductToU3D.BeginDrag(id);
    }

    /// <summary>
    /// Identical to the 2D start: both pass the same id to BeginDrag.
    /// </summary>
    public void fnDragProduce3DStart(string id)
    {
        DragProductToU3D.dragProductToU3D.BeginDrag(id);
    }

    /// <summary>
    /// 拖动产品中: "ID_x_y"(3D为 "x_y"), 屏幕坐标
    /// </summary>
    public void fnMoveingProduce2D(string value)
    {
        DragProductToU3D.dragProductToU3D.moveDrag(ScreenPoint(value), false);
    }

    public void fnMoveingProduce3D(string value)
    {
        // Same as 2D. ScreenPoint reads only the last two parts, so both "ID_x_y" and "x_y" work.
        DragProductToU3D.dragProductToU3D.moveDrag(ScreenPoint(value), false);
    }

    /// <summary>
    /// 产品拖放结束: "ID_x_y"
    /// </summary>
    public void fnDragProduce2DEnd(string value)
    {
        // true marks the drop; the moving calls pass false for positions during the drag.
        DragProductToU3D.dragProductToU3D.moveDrag(ScreenPoint(value), true);
    }

    public void fnDragProduce3DEnd(string value)
    {
        DragProductToU3D.dragProductToU3D.moveDrag(ScreenPoint(value), true);
    }

    //"..._x_y" 的最后两段
    static Vector3 ScreenPoint(string value)
    {
        // Only the last two parts are read, so an ID that contains underscores still works.
        // Example: "a_b_120_45.5" gives (120, 45.5, 0). A string with fewer than two parts throws
        // IndexOutOfRangeException, and z is always 0.
        string[] s = value.Split('_');
        return new Vector3(float.Parse(s[s.Length - 2]), float.Parse(s[s.Length - 1]), 0f);
    }

    /// <summary>
    /// 拖动智能房间中: "x_y"(屏幕位置)
    /// </summary>
    public void fnAIRoomDragUpDate(string value)
    {
        AIRoomFurnishing.DragUpdate(value);
    }

    /// <summary>
    /// 智能房间放下(它的产品已存入本地数据库): 在放下处的房间智能摆放
    /// </summary>
    public void fnAIRoomDragEnd(string guid)
    {
        AIRoomFurnishing.DragEnd(guid);
    }

    /// <summary>
    /// 房间已有家具时是否继续智能摆放: "1"继续 "0"取消
    /// </summary>
    public void fnAiRoomIsContinue(string state)
    {
        AIRoomFurnishing.IsContinue(state);
    }

    /// <summary>
    /// 取消正在进行的智能摆放
    /// </summary>
    public void fnCancelAiRoom()
    {
        AIRoomFurnishing.Cancel();
    }

    /// <summary>
    /// 3D中修改选中的天花分区: 下吊高度(毫米)或 "Delete"
    /// </summary>
    public void fnModifyCeilingPartition(string value)
    {
        CHouse3D.cHouse3D.ModifyCeilingPartition(value);
    }

    /// <summary>
    /// 3D中开始手绘波打线(JSON: productID 波打线的贴图产品, Width 宽度(厘米)): 之后点地面取点, 点回第一个点画完
    /// </summary>
    public void fnBeginHandBoDaXian(string json)
    {
        CHouse3D.cHouse3D.BeginDrawBoDaXian(json);
    }

    /// <summary>
    /// 结束手绘波打线: "1"画完(闭合已取的点), "0"取消
    /// </summary>
    public void fnEndHandBoDaXian(string state)
    {
        CHouse3D.cHouse3D.EndDrawBoDaXian(state == "1");
    }

    /// <summary>
    /// 删除选中的波打线(3D中点选或双击的, 2D中双击的)
    /// </summary>
    public void fnDeleteBoDaXian()
    {
        // The selection comes from DrawWallSizeInfo in 3D and from DrawRoomScript's chosen product
        // in 2D.
        GameObject chosen = ShareMethods.is3D ? DrawWallSizeInfo.current.currentBoDaXian : DrawRoomScript.drawRoomScript.currentChooseProduct;
        FurnitureInfo3D info = chosen == null ? null : chosen.GetComponent<FurnitureInfo3D>();
        // Nothing happens unless the selected object has a FurnitureInfo3D with a boDaXianDto, so
        // selected ordinary furniture is left alone.
        if (info != null && info.boDaXianDto != null)
        {
            CHouse3D.cHouse3D.DeleteBoDaXian(info.boDaXianDto);
            // The selection is ended only after a deletion.
            DrawWallSizeInfo.current.OnTapChooseEnd();
        }
    }

    /// <summary>
    /// 临摹图片的本地路径
    /// </summary>
    public void facsimileImageFilePath(string path)
    {
        DrawRoomScript drawRoomScript = DrawRoomScript.drawRoomScript;
        // The flags true and false are passed through to facsimileImageFilePath2 unchanged.
        drawRoomScript.StartCoroutine(drawRoomScript.facsimileImageFilePath2(path, true, false));
    }

    /// <summary>
    /// 临摹图的实际尺寸: 比例尺两端之间的实际长度(毫米)
    /// </summary>
    public void fnFacsimileRealScale(string value)
    {
        // The real length string goes to facsimileChooseProportion together with 0 and false.
        DrawRoomScript.drawRoomScript.facsimileChooseProportion(value, 0, false);
    }
}

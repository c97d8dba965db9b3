/*
 * Turns string messages, each received by a public handler method, into UI actions. Most handlers
 * parse the argument, which may be a "0"/"1" flag, an integer or JSON read with LitJson. They then
 * open, close or update a window fetched with UIBaseManger.GetWindow. Awake publishes the
 * component through the static unityToPC field, and Start keeps its GameObject across scene loads.
 * Some handlers only cache the payload in properties such as RenderResultJson, OntapRoomJson,
 * ReturnData and GroupsData for other code to read. Several handlers first check whether the
 * pointer is over a UI element, so a click on the interface does not also open a scene panel.
 */
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DilitechUnityShare;
using System;
using UnityEngine.EventSystems;
using Mono.Data.Sqlite;

public class UnityToPC : MonoBehaviour
{
    /// <summary>
    /// Static handle to the component. It is null until Awake runs, after which it holds the
    /// instance that awoke last.
    /// </summary>
    [HideInInspector]
    public static UnityToPC unityToPC;

    /// <summary>
    /// Written only by _UserDragProDontAddLocal, from a boolean string.
    /// </summary>
    public bool m_SpriteState { get; private set; }
    private void Awake()
    {
        unityToPC = this;
    }

    // Use this for initialization
    void Start()
    {
        // Keeps this handler alive when SceneManager.LoadScene is called, for example by
        // __BackToIosView.
        DontDestroyOnLoad(this.gameObject);


    }

    /// <summary>
    /// 退出设计或者 返回上一步挂牌
    /// </summary>
    /// <param name="str"></param>
    public void _ModifyRecordMessageIOS(string str)
    {

        // int.Parse throws on non-numeric input. Case 0 handles exit or back, case 1 asks whether
        // to save the sample room, and case 2 asks to go back, with a different prompt while
        // RoomStyleAndType reports a render in progress.
        var ch = int.Parse(str);
        switch (ch)
        {
            case 0:
                // With backExitDesign set, case 0 clears the program data, closes any open render
                // and loads plan selection. It then returns before the sprite refresh at the end.
                // Otherwise it only asks for confirmation.
                if (PCController.backExitDesign)
                {
                    CUserInterface.userInterface.fnClearCurrentProgramData("QuitUnity");
                    //清除渲染
                    if (UIBaseManger.GetWindow<StartRenderPanel>() != null)
                    {
                        UIBaseManger.GetWindow<StartRenderPanel>().CloseRender();
                    }
                    //选择方案
                    UIBaseManger.GetWindow<LeftMenuManger>().LoadScene();
                    return;
                }
                else
                {
                    UIBaseManger.GetWindow<NewBuildPanel>().SetContent("确定返回？");
                }
                break;
            case 1:
                UIBaseManger.GetWindow<NewBuildPanel>().SetContent("是否保存样板间？");
                break;
            case 2:
                UIBaseManger.GetWindow<NewBuildPanel>().SetContent(RoomStyleAndType.Instance.IsRender ? "有渲染图未完成是否返回？":"确定返回？");
                break;
            default:
                break;
        }

        //修改挂牌状态
        UIBaseManger.GetWindow<TopOpratePanel>().DrawSpriteChange();
    }


    public void _UserCaptureEffectPictureEnd() {
        PCController.pcController.showAlertMessage("拍照完成",3.0f);
    }
    
    /// <summary>
    /// 渲染出来的图片地址
    /// </summary>
    public string RenderResultJson { get; private set; }


    /// <summary>
    /// 渲染完成回调
    /// </summary>
    /// <param name="str"></param>
    public void _UserCreateCloudRenderResultEnd(string str)
    {
        // Stored as received, without parsing or notifying any panel.
        RenderResultJson = str;
    }

    public void _UserCreateSmallByLocalPath(string str)
    {

    }

    public void _UserInformCurrentHaveSomeRoom(string str)
    {

    }
    /// <summary>
    /// 生成效果图图片
    /// </summary>
    /// <param name="str"></param>
    public void _UserCreateEffectPictureEndAddDB(string str)
    {
       
    }



    /// <summary>
    /// 全景图切换场景后会调用此方法
    /// </summary>
    public void _UserPanoImgDisplayEnd()
    {
        ZFTools.CloseLoadingPanel();
    }

    /// <summary>
    /// 照片库
    /// </summary>
    /// <param name="str"></param>
    public void _UserOpenEffectPictureLibrary(string str)
    {

        UIBaseManger.GetWindow<PictureLibraryPanel>().Open(str);
    }

    /// <summary>
    /// 云端渲染用户 剩余渲染点是否为0
    /// </summary>
    /// <param name="str"></param>
    public void _UserSetCloudRenderBtnStatus(string str)
    {
        // Only the exact string "0" disables cloud rendering and opens the tip panel with it. Any
        // other value, including an empty string, enables rendering and closes the tip.
        bool flag = str.Equals("0") ? false : true;
        UIBaseManger.GetWindow<StartRenderPanel>().RenderState = flag;

        if (!flag) {
            UIBaseManger.GetWindow<RenderTipImagePanel>().Open(str);
        }
        else
        {
            UIBaseManger.GetWindow<RenderTipImagePanel>().Close();
        }

    }

    public void _UserClickSun(string str)
    {
        UIBaseManger.GetWindow<ClickSunPanel>().Open(str);
    }

    public void _UserClickLight(string str)
    {
        DoubleTapLightDto dto = JsonMapper.ToObject<DoubleTapLightDto>(str);
        // lightType arrives as a string and is parsed, so a non-numeric value throws. 201 and 203
        // get dedicated panels; every other type opens the generic light panel.
        int lightType = int.Parse(dto.clickLight.lightType);
        if (lightType == 201)
        {
            UIBaseManger.GetWindow<ClickMianGuangPanel>().Open(str);
        }
        else if (lightType == 203)
        {
            UIBaseManger.GetWindow<ClickMianGuangQiuPanel>().Open(str);
        }
        else
        {
            UIBaseManger.GetWindow<ClickLightPanel>().Open(str);
        }
    }

    public void _UserCurrentHouseLayoutGUID(string str)
    {

    }

    public void _UserDrawRectRoomEnd(string str)
    {
        UIBaseManger.GetWindow<SaveRoomPanel>().Open(str);
        UIBaseManger.GetWindow<TopOpratePanel>().DrawSpriteChange();
    }

    public void _ClickMapGoto2D()
    {

    }

    public void _ClickMapGoto3D()
    {
        UIBaseManger.GetWindow<TopOpratePanel>().goto3DReloadView();
    }

    public void _newAlertCommonToast(string json)
    {
        PromptData data = JsonMapper.ToObject<PromptData>(json);
        // The code MoreYaoXian is replaced by a readable sentence saying a wall may hold at most
        // two waist lines. Any other message is shown as sent, for 1.5 seconds.
        if (data.message.Equals("MoreYaoXian"))
        {
            data.message = "一面墙不允许放置超过两条腰线";
        }
        AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.message, 1.5f);
    }

    public void _UserDrawPointAddedNewRoom()
    {
        // Opens the save-room panel with an empty payload. _UserDrawRectRoomEnd, by contrast,
        // passes the room data it receives.
        UIBaseManger.GetWindow<SaveRoomPanel>().Open(string.Empty);
        UIBaseManger.GetWindow<TopOpratePanel>().DrawSpriteChange();
    }

    public void _UserDrawSingleWallEnd(string str)
    {
        UIBaseManger.GetWindow<ClickSingleWallEndPanel>().Open(str);
    }

    public void _UserUndoRedoDisplayStatus(string str)
    {
        // Copies the undo and redo flags straight onto the top panel so its buttons reflect the
        // current history.
        UndoRedoDisplayStatusData data = JsonMapper.ToObject<UndoRedoDisplayStatusData>(str);
        TopOpratePanel panel = UIBaseManger.GetWindow<TopOpratePanel>();
        panel.CanUnDo = data.canUndo;
        panel.CanReDo = data.canRedo;
    }

    public void _UserSetZuHeBtnShowOrHidden(string str)
    {
        // Only the exact string "1" shows the combine button; any other value, such as "true",
        // hides it.
        if (str.Equals("1"))
        {
            UIBaseManger.GetWindow<TopOpratePanel>().CombineState = true;
        }
        else
        {
            UIBaseManger.GetWindow<TopOpratePanel>().CombineState = false;
        }
    }

    public void _UserSplitGroupAlert()
    {
        // The "zuhe" tag goes with the question, marking this request apart from the "2dWall" and
        // "2dRoom" calls to the same delete panel.
        UIBaseManger.GetWindow<DeleteMessagePanel>().OpenSetContent("确定拆分组合?", "zuhe");
    }

    public void _UserReturnCurrentHouseIsHaveWall(string str)
    {
        // Only "1" allows going to 3D; every other value forbids it.
        UIBaseManger.GetWindow<TopOpratePanel>().isCanGoTo3D = str.Equals("1") ? true : false;
    }

    public void _UserRoomChickMessage2D(string str)
    {
        // IsPointerOverGameObject drops clicks that landed on UI, so a click on a panel does not
        // also open the room panel. EventSystem.current must exist here, or this line throws.
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            UIBaseManger.GetWindow<RoomChickMessage2DPanel>().Open(str);
        }
    }

    public void _UserWindowAndDoorChickMessage2D(string jsonValue)
    {
        ChangeType changeType = JsonMapper.ToObject<ChangeType>(jsonValue);
        // methodType "ClickWall" opens the wall window-and-door panel; any other value opens the
        // door panel.
        if (changeType.methodType.Equals("ClickWall"))
        {
            UIBaseManger.GetWindow<ClickWindowAndDoor>().Open(jsonValue);
        }
        else
        {
            UIBaseManger.GetWindow<ClickDoorPanel>().Open(jsonValue);
        }
    }

    public void _UserHouseChickMessage2D(string str)
    {
        DoubleClickProduct product = JsonMapper.ToObject<DoubleClickProduct>(str);
        // isGroup 1 with Type 0 or 1 opens the furniture group panel, and isGroup 0 opens the
        // single-item panel. isGroup 1 with Type 2 opens the chair group panel in 2D mode. Any
        // other combination, such as isGroup 1 with Type 3, opens nothing.
        if (product.isGroup == 1 && (product.Type == 1 || product.Type == 0))
        {
            UIBaseManger.GetWindow<ClickFurnitureGroupPanel>().Open(str);
        }
        else if (product.isGroup == 0)
        {
            UIBaseManger.GetWindow<HouseClickMessagePanel>().Open(str);
        }
        else if (product.isGroup == 1 && product.Type == 2)
        {
            UIBaseManger.GetWindow<PutChairGroupPanel>().Is3D = false;
            UIBaseManger.GetWindow<PutChairGroupPanel>().Open(str);
        }
    }

    public void _UserHouseDoubleClickProsMessage2D(string str)
    {
        // A null or empty payload is ignored, so the multi-furniture panel never opens without
        // data.
        if (!string.IsNullOrEmpty(str))
        {
            UIBaseManger.GetWindow<MultipleFurniturePanel>().Open(str);
        }
    }

    public void _UserLongpressDeleteWall()
    {
        // The "2dWall" tag goes with the question, so the same delete panel also serves rooms
        // ("2dRoom") and groups ("zuhe").
        UIBaseManger.GetWindow<DeleteMessagePanel>().OpenSetContent("确定删除墙?", "2dWall");
    }

    public void _UserLongpressDeleteRoom()
    {
        UIBaseManger.GetWindow<DeleteMessagePanel>().OpenSetContent("确定删除房间？", "2dRoom");
    }

    public void _UserHouseChickEvent3D(string str)
    {
        DoubleClickProduct product = JsonMapper.ToObject<DoubleClickProduct>(str);
        // Uses the same grouping as the 2D handler, except that the final branch takes every
        // remaining case. So isGroup 1 with Type 3, or any isGroup above 1, opens the chair group
        // panel in 3D mode.
        if (product.isGroup == 1 && (product.Type == 1 || product.Type == 0))
        {
            UIBaseManger.GetWindow<ClickFurnitureGroupPanel>().Open(str);
        }
        else if (product.isGroup == 0)
        {
            UIBaseManger.GetWindow<HouseChick3DEventPanel>().Open(str);
        }
        else
        {
            UIBaseManger.GetWindow<PutChairGroupPanel>().Is3D = true;
            UIBaseManger.GetWindow<PutChairGroupPanel>().Open(str);
        }
    }

    public void _UserHouseChickHoleMessage3D(string json)
    {
        UIBaseManger.GetWindow<Click3DHolePanel>().Open(json);
    }

    public void _UserHouseChickWallDecorMessage3D(string str)
    {
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            UIBaseManger.GetWindow<HouseChickWallDecorMessagePanel>().Open(str);
        }
    }

    public void _UserDoubleClickPinHua(string str)
    {
        UIBaseManger.GetWindow<Click3DPinHuaPanel>().Open(str);
    }

    public void _UserHouseChickFurrMessage(string str)
    {
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            UIBaseManger.GetWindow<HouseChick3DFurrMessagePanel>().Open(str);
        }
    }

    public void _UserHouseChickTiJiaoXianAndDingXian(string str)
    {
        UIBaseManger.GetWindow<HouseClickTiJiaoXian3DPanel>().Open(str);
    }

    public void _UserWindowAndDoorChickMessage3D(string str)
    {
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            UIBaseManger.GetWindow<ClickWinsowAndDoorMessag3DPanel>().Open(str);
        }
    }

    public void _UserCiZhuanViewMessageToiOS(string str)
    {
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            UIBaseManger.GetWindow<CiZhuanViewMessagePanel>().Open(str);
        }
    }

    public void _UserHouseChickCeilingLightMessage3D(string str)
    {
        UIBaseManger.GetWindow<ClickCeilLightPanel>().Open(str);
    }

    public void _UserHouseChickSculptureMessage3D(string str)
    {
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            UIBaseManger.GetWindow<HouseChickScuplature3DPanel>().Open(str);
        }
    }

    public void _UserYaoXianMessageToiOS(string str)
    {
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            UIBaseManger.GetWindow<HouseClickYaoXian3DPanel>().Open(str);
        }
    }

    public void _UserCreateBoDaXianMessageToiOS()
    {
        UIBaseManger.GetWindow<ClickCreateBoDaXianPanel>().Open(string.Empty);
    }

    public void _UserBoDaXianMessageToiOS(string str)
    {
        // "0" opens the delete panel; any other value opens the BoDaXian point panel with that
        // value.
        if (str.Equals("0"))
        {
            UIBaseManger.GetWindow<ClickDeleteBDXPanel>().Open(str);
        }
        else
        {
            UIBaseManger.GetWindow<ClickBoDaXianPointPanel>().Open(str);
        }
    }

    public void _UserHandBoDaXianComplete(string str)
    {
        // Only "1" brings back the left menu and top panel and closes both BoDaXian panels; any
        // other value changes nothing.
        if (str.Equals("1"))
        {
            UIBaseManger.GetWindow<LeftMenuManger>().Open(string.Empty);
            UIBaseManger.GetWindow<ClickShowBoDaXianPanel>().Close();
            UIBaseManger.GetWindow<ClickBoDaXianPointPanel>().Close();
            UIBaseManger.GetWindow<TopOpratePanel>().Open(string.Empty);
        }
    }

    public void _UserDoubleCeilingPartition()
    {
        // The top and left menus are hidden while the ceiling-drawing panel is open.
        UIBaseManger.GetWindow<TopOpratePanel>().Close();
        UIBaseManger.GetWindow<LeftMenuManger>().Close();
        UIBaseManger.GetWindow<ClickDrawCeilPanel>().Open(string.Empty);
    }

    public bool IsShowTips { get; private set; }

    public void _UserExitCeilingDrawFeedbackInformation(string str)
    {
        // Any value other than "0" turns the tip flag on.
        IsShowTips = str.Equals("0") ? false : true;
    }

    public void _UserCloseCeilingDrawView()
    {

    }

    public void _UserDoubleCeilingPartitionModify(string str)
    {
        UIBaseManger.GetWindow<ClickCeilModifyPanel>().Open(str);
    }

    public void _UserDrawCeilingPartitionEnd()
    {
        // Only clears the drawing flag; the ceiling panel itself stays open.
        UIBaseManger.GetWindow<ClickDrawCeilPanel>().DrawState = false;
    }

    public OntapRoomJson OntapRoomJson { get; private set; }

    public void _UserReturnRoomStyleAndTypeID(string str)
    {
        OntapRoomJson roomJson = JsonMapper.ToObject<OntapRoomJson>(str);
        this.OntapRoomJson = roomJson;
    }

    public returnUnuserdProducts ReturnData { get; private set; }

    public void _UserReturnUnuserdProducts(string str)
    {
        // ReturnData is assigned before ShowUsedPanel runs, so anything reading it during that
        // call sees the new data. The cancel panel closes afterwards.
        returnUnuserdProducts data = JsonMapper.ToObject<returnUnuserdProducts>(str);
        ReturnData = data;
        UIBaseManger.GetWindow<LeftMenuManger>().OpenSinglePanel<AIRoomPanel>().ShowUsedPanel();
        AiRoomCancelPanel.Instance.Close();
    }

    public void _UserReturniOSAiRoomHaveDataIsContinue(string str)
    {
        // The cancel panel closes first in every case. "1" warns that all furniture except doors,
        // windows and openings will be cleared. "2" and "3" add that the room function and style
        // will change. Other values show nothing.
        AiRoomCancelPanel.Instance.Close();
        switch (str)
        {
            case "1":
                UIBaseManger.GetWindow<ContinueAIRoomPanel>().SetContent("该操作会清空房间中除门，窗，垭口外的所有家具，是否继续？");
                break;
            case "2":
            case "3":
                UIBaseManger.GetWindow<ContinueAIRoomPanel>().SetContent("该操作会清空房间中除门，窗，垭口外的所有家具并且修改房间内功能及风格，是否继续？");
                break;
            default:
                break;
        }
    }

    public void _UserReturnIsApplyNoopsuchePut(string str)
    {
        // Only "0" (no doors or windows yet) and "2" (drag into a room) show a tip. "1", "3" and
        // any other value only close the cancel panel.
        AiRoomCancelPanel.Instance.Close();
        switch (str)
        {
            case "0":
                UIBaseManger.GetWindow<AiRoomTipsPanel>().SetContent("当前房间内未创建“门窗”，无法进行智能摆放，请返回创建");
                break;
            case "1":
                break;
            case "2":
                UIBaseManger.GetWindow<AiRoomTipsPanel>().SetContent("请拖动到房间中");
                break;
            case "3":
                break;
            default:
                break;
        }
    }

    public void _UserReturnSaveAsNewHouse(string str)
    {

    }

    public void _UserReturnAiRoomComplete()
    {
        AiRoomCancelPanel.Instance.Close();
        ZFTools.CloseLoadingPanel();
    }

    public void _UserSetLoadingView(string str)
    {
        // Nothing happens when no LoadingPanel exists. "1" opens it, with default text for
        // DisplayType 0 or 1 and an explicit loading message for other types; any other value
        // closes it.
        if (LoadingPanel.loadingPanel != null)
        {
            if (str.Equals("1"))
            {
                if (ShareMethods.currentProgramData.DisplayType == 0 || ShareMethods.currentProgramData.DisplayType == 1)
                {
                    LoadingPanel.loadingPanel.openLoading();
                }
                else
                {
                    LoadingPanel.loadingPanel.openLoading("正在加载，请稍后");
                }
            }
            else
            {
                LoadingPanel.loadingPanel.closeLoading();
            }
        }
    }

    public void _UserTwoClickCloseToIOSUI(string str)
    {

    }

    public void _UserDeleteLoadingBoxMessage()
    {
        UIBaseManger.GetWindow<DeleteLoadingBoxPanel>().Open(string.Empty);
    }

    public void _UserCurrentAroundData(string json)
    {
        AroundData data = JsonMapper.ToObject<AroundData>(json);
        // The parsed surroundings are handed to the chair panel as its Dto; the panel is not
        // opened here.
        UIBaseManger.GetWindow<PutTheChairPanel>().Dto = data;
    }

    public void _return2D3DCancleFinsih()
    {
        // Reports a successful cancel, hides the loading panel and clears the top panel's 2D/3D
        // switching flag.
        AlertGlobalTipPanel.Instance.ShowTipsMessgae("取消成功", 2f);
        ZFTools.CloseLoadingPanel();
        UIBaseManger.GetWindow<TopOpratePanel>().GoandReturnState = false;
    }

    public void _UserHouseSaveToDataBase(string str)
    {
        UIBaseManger.GetWindow<TopOpratePanel>().DrawSpriteChange();
        // When saveStatus is 1, the client-solution panel opens unless backExitDesign is set, in
        // which case nothing opens.
        if (PCController.saveStatus == 1)
        {
            if (!PCController.backExitDesign)
            {
                UIBaseManger.GetWindow<SaveClientSolutionPanel>().Open(str);
            }
        }
        else
        {
            // With a client already selected, the solution is saved straight to that client.
            // Without one, saveStatus becomes 1 and the client-solution panel opens instead, so
            // the next save takes the first branch.
            string clientJson = ZFTools.GetCurSelectClientDataJsonStr();
            if (!string.IsNullOrEmpty(clientJson))
            {
                ClientsResponseData client = JsonMapper.ToObject<ClientsResponseData>(clientJson);
                HouseLayoutSolutionDto solution = JsonMapper.ToObject<HouseLayoutSolutionDto>(str);
                PCController.pcController.saveHouseLayoutSolution(solution, client);
            }
            else
            {
                PCController.saveStatus = 1;
                UIBaseManger.GetWindow<SaveClientSolutionPanel>().Open(str);
            }
        }
    }

    public void _UserFnGetPrintData(string jsonValue)
    {
        // JsonValue must be set before Open, because Open is called with a null order.
        QuotationOrderPanel.Instance.JsonValue = jsonValue;
        QuotationOrderPanel.Instance.Open((OrdersData)null);
    }

    public void _UserFnMeasureMentData(string jsonValue)
    {
        UIBaseManger.GetWindow<ClickMeasurPanel>().Open(jsonValue);
    }

    public void _UserDragProDontAddLocal(string str)
    {
        // bool.Parse accepts "true" or "false" in any letter case and throws on anything else.
        m_SpriteState = bool.Parse(str);
    }

    public void _DesignHouseLayoutInfoToPC(string jsonValue)
    {
        PCController.pcController.BeginDesignByDesignHouseLayoutInfoData(jsonValue);
    }

    public void __BackToIosView()
    {
        // Loads the scene at build index 0.
        SceneManager.LoadScene(0);
    }

    public void ShowProgress(string value)
    {
        // Progress is forwarded only while the loading panel exists and is active; otherwise the
        // value is dropped.
        if (LoadingPanel.loadingPanel != null && LoadingPanel.loadingPanel.gameObject.activeSelf)
        {
            LoadingPanel.loadingPanel.ShowProgress(value);
        }
    }

    public void _UserMiniModelMaterialComplete()
    {
        // Closes the mini material panel and then reopens the main UI.
        HouseUIManger.Instance.MiniMatPanel.Close();
        UIBaseManger.Instance.Open();
    }

    public string GroupsData { get; set; }

    public void __UserCurrentGroupData(string jsonValue)
    {
        GroupsData = jsonValue;
    }

    public void _UserClearCurrentProgramDataEnd()
    {
        // When the top panel's fascimlie flag is set, finishing the clear opens the picture
        // dialog. A confirmed choice sends the path with backslashes turned into forward slashes,
        // so dir\a.png becomes dir/a.png. A cancel does nothing.
        if (UIBaseManger.GetWindow<TopOpratePanel>().fascimlie)
        {
            SelectPicturePanel.Instance.OpenDiaogBack((texture, path, flag) =>
            {
                if (flag)
                {
                    CUserInterface.userInterface.facsimileImageFilePath(path.Replace("\\", "/"));
                }
            });
        }
    }

    public void _UserLoadFacsimileImageEnd()
    {
        ZFTools.DebugInfo("调用临摹UI");
        // Any open panes are closed before the facsimile panel opens, so it is the only panel
        // showing.
        UIBaseManger.CloseOpenPane();
        UIBaseManger.GetWindow<FacsimilePanel>().Open(string.Empty);
    }

    public void _UserDrawFacsimileComplete(string json)
    {
        ZFTools.DebugInfo(string.Format("拖动标尺结束：{0} --{1}", json, Input.mousePosition));
        // The incoming json is only logged. It is then overwritten with the mouse position as
        // "x_y", for example "320_180", and passed to CaculatePanel. The callback forwards the
        // value that panel returns to fnFacsimileRealScale.
        json = string.Format("{0}_{1}", Input.mousePosition.x, Input.mousePosition.y);
        UIBaseManger.GetWindow<CaculatePanel>().Open(n =>
        {
            CUserInterface.userInterface.fnFacsimileRealScale(n);
        }, json);
    }

    public void _UserFacsimileRealScaleEnd(string json)
    {
        ZFTools.DebugInfo(string.Format("返回临摹的图片和图片尺寸：{0}", json));
        // The engine's JSON, holding the traced image and its size, is passed unchanged to the
        // facsimile panel for upload.
        UIBaseManger.GetWindow<FacsimilePanel>().UploadImage(json);
    }

}

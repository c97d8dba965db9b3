/*
 * Wires the top toolbar's buttons in Init. Most buttons forward a command name to
 * CUserInterface.userInterface.fnCommonFromIOS, save goes through fnModifySaveDataBase, and undo
 * and redo call CHouse2D_UndoAndRedo. Back and trace both check
 * CHouse2D_UndoAndRedo.isRecordHave2D to decide whether to prompt first. CanUnDo and CanReDo read
 * and write the buttons' interactable flags, so they always match what is shown. Each Init call
 * adds another listener to every button, so running it twice makes every click act twice.
 */
using UnityEngine.UI;

/// <summary>
/// 设计的顶部操作栏: 画墙、画房间、保存、返回、撤销、重做; 记录组合、进入3D、临摹等状态。
/// </summary>
public class TopOpratePanel : UIBase
{
    /// <summary>
    /// Init dereferences all twelve buttons, so a null one throws there, and the listeners after it
    /// are never added.
    /// </summary>
    public Button drawWallBtn;
    public Button drawRoomBtn;
    public Button saveBtn;
    public Button backBtn;
    public Button undoBtn;
    public Button redoBtn;
    public Button facsimileBtn;
    public Button goto3DBtn;
    public Button goto3DHomeBtn;
    public Button goto2DBtn;
    public Button setLightBtn;
    public Button combineBtn;

    /// <summary>
    /// 是否可以撤销: 撤销按钮可点
    /// </summary>
    public bool CanUnDo { get { return undoBtn.interactable; } set { undoBtn.interactable = value; } }
    /// <summary>
    /// 是否可以重做: 重做按钮可点
    /// </summary>
    public bool CanReDo { get { return redoBtn.interactable; } set { redoBtn.interactable = value; } }
    /// <summary>
    /// 是否显示组合按钮
    /// </summary>
    public bool CombineState { get; set; }
    /// <summary>
    /// 户型有墙时可以进入3D
    /// </summary>
    public bool isCanGoTo3D { get; set; }
    /// <summary>
    /// 是否正在2D/3D之间切换
    /// </summary>
    public bool GoandReturnState { get; set; }
    /// <summary>
    /// 是否在临摹
    /// </summary>
    public bool fascimlie;

    public override void Init()
    {
        drawWallBtn.onClick.AddListener(() =>
        {
            CUserInterface.userInterface.fnCommonFromIOS("DrawHouse");
        });
        drawRoomBtn.onClick.AddListener(() =>
        {
            CUserInterface.userInterface.fnCommonFromIOS("DrawRoom");
        });
        saveBtn.onClick.AddListener(() =>
        {
            CUserInterface.userInterface.fnModifySaveDataBase("0");
        });
        goto3DBtn.onClick.AddListener(() =>
        {
            CUserInterface.userInterface.fnCommonFromIOS("Goto3D");
        });
        goto3DHomeBtn.onClick.AddListener(() =>
        {
            CUserInterface.userInterface.fnCommonFromIOS("Goto3DHome");
        });
        goto2DBtn.onClick.AddListener(() =>
        {
            CUserInterface.userInterface.fnCommonFromIOS("Goto2D");
        });
        // The command is picked from CHouse3D.cHouse3D.isSetCloudLight at each click, not once in
        // Init, so the button sends CloseSetLight while that flag is true and OpenSetLight
        // otherwise.
        setLightBtn.onClick.AddListener(() =>
        {
            // 3D中当前房间的灯光设置: 打开或关闭
            CUserInterface.userInterface.fnCommonFromIOS(CHouse3D.cHouse3D.isSetCloudLight ? "CloseSetLight" : "OpenSetLight");
        });
        combineBtn.onClick.AddListener(() =>
        {
            // 组合: 在户型上框选产品, 组合面板确定或取消
            CSencesController.Instance.fnOpenOrCloseAddGroup("0");
            UIBaseManger.GetWindow<CombinePanel>().Open(string.Empty);
        });
        // 撤销/重做二维户型的修改; 按钮状态由 UnityToPC._UserUndoRedoDisplayStatus 给出
        CanUnDo = CanReDo = false;
        undoBtn.onClick.AddListener(() =>
        {
            // Undo and redo share UndoOrRedoOperation and differ only in the UndoOrRedoStatus
            // value they pass.
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.UndoOrRedoOperation(UndoOrRedoStatus.UndoStatus);
        });
        redoBtn.onClick.AddListener(() =>
        {
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.UndoOrRedoOperation(UndoOrRedoStatus.RedoStatus);
        });
        backBtn.onClick.AddListener(() =>
        {
            // 离开设计: 有修改时询问是否保存
            PCController.backExitDesign = true;
            // backExitDesign is set just before this call, so it is already true while the call
            // runs; the trace button makes the same call with the flag set to false.
            UnityToPC.unityToPC._ModifyRecordMessageIOS(CHouse2D_UndoAndRedo.isRecordHave2D ? "1" : "0");
        });
        facsimileBtn.onClick.AddListener(() =>
        {
            // 临摹: 清除当前户型(有修改时先问是否保存)后选择临摹图, 见 UnityToPC._UserClearCurrentProgramDataEnd
            fascimlie = true;
            PCController.backExitDesign = false;
            // With a 2D record, the same prompt as the back button runs with "1"; without one,
            // fnClearCurrentProgramData runs at once with "ClearView" and no prompt.
            if (CHouse2D_UndoAndRedo.isRecordHave2D)
            {
                UnityToPC.unityToPC._ModifyRecordMessageIOS("1");
            }
            else
            {
                CUserInterface.userInterface.fnClearCurrentProgramData("ClearView");
            }
        });
    }

    /// <summary>
    /// 修改挂牌状态
    /// </summary>
    public void DrawSpriteChange()
    {
    }

    /// <summary>
    /// 进入3D后刷新视图
    /// </summary>
    public void goto3DReloadView()
    {
    }
}

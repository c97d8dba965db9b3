/*
 * Opens with a room's ChangeType JSON and fills the name and height fields from it. On confirm it
 * sends the same object back through CUserInterface.fnModify2DWall with the edited values.
 */
using LitJson;
using UnityEngine.UI;

/// <summary>
/// 2D视图双击房间的弹窗, 打开时给出房间的 ChangeType JSON(methodType "ChickRoom": 名称、风格、类型、层高)。
/// 确定以 "sure_ChangeRoom" 改房间名称和层高, 删除先询问; 关闭按钮关闭它。
/// </summary>
public class RoomChickMessage2DPanel : UIBase
{
    public Button closeBtn;
    public InputField nameInput;
    public InputField heightInput;
    public Button sureBtn;
    public Button delBtn;

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
        sureBtn.onClick.AddListener(() =>
        {
            // Returns with the panel still open when the name is empty or when ZFTools.JudgeInput
            // rejects the height with bounds 1 and 100000000.
            if (string.IsNullOrEmpty(nameInput.text) || !ZFTools.JudgeInput(heightInput, 1, 100000000))
                return;
            // Re-parses JsonValue so that every field other than methodType, RoomName and height
            // goes back unchanged.
            ChangeType ctype = JsonMapper.ToObject<ChangeType>(JsonValue);
            ctype.methodType = "sure_ChangeRoom";
            ctype.paramsAry.RoomName = nameInput.text;
            ctype.paramsAry.height = double.Parse(heightInput.text);
            Close();
            CUserInterface.userInterface.fnModify2DWall(JsonMapper.ToJson(ctype));
        });
        delBtn.onClick.AddListener(() =>
        {
            Close();
            UnityToPC.unityToPC._UserLongpressDeleteRoom();
        });
    }

    public override void Open(string json)
    {
        base.Open(json);
        ChangeType ctype = JsonMapper.ToObject<ChangeType>(json);
        nameInput.text = ctype.paramsAry.RoomName;
        // F0 rounds to a whole number, so 2800.6 shows as "2801".
        heightInput.text = ctype.paramsAry.RoomHeight.ToString("F0");
    }
}

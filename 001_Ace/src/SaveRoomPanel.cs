/*
 * Room settings dialog. Open reads the optional ChangeType JSON into the width and length boxes
 * and resets the name and floor-height boxes. The confirm button checks the inputs, resizes a
 * rectangular room if needed, then sends a rename request. One ChangeType object serves both
 * calls: it is serialized for SetRoomLocation, then its methodType and parameters are overwritten
 * and it is serialized again for fnModify2DWall. The resize must therefore be built and sent
 * before the rename fields change.
 */
using LitJson;
using UnityEngine.UI;

/// <summary>
/// 画完房间(矩形房间或闭合的墙)后的房间设置弹窗, 打开时给出房间的JSON(可为空; 矩形房间为 "EndDrawRectRoom": 宽、长、层高)。
/// 确定时矩形房间先按输入的宽和长改大小(SetRoomLocation), 再以 "sure_ChangeRoom" 给刚画的房间命名、设层高; 关闭按钮关闭它。
/// </summary>
public class SaveRoomPanel : UIBase
{
    public Button closeBtn;
    public InputField nameInput;
    public InputField heightInput;
    public InputField widthInput;
    public InputField lengthInput;
    public Button sureBtn;

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
        sureBtn.onClick.AddListener(() =>
        {
            // A name and a floor height between 1 and 100000000 are both required. If either check
            // fails, the click does nothing and the dialog stays open.
            if (string.IsNullOrEmpty(nameInput.text) || !ZFTools.JudgeInput(heightInput, 1, 100000000))
                return;
            // An empty JSON gives a fresh ChangeType, whose methodType does not match
            // "EndDrawRectRoom", so only the rename path runs.
            ChangeType ctype = string.IsNullOrEmpty(JsonValue) ? new ChangeType() : JsonMapper.ToObject<ChangeType>(JsonValue);
            if (ctype.methodType == "EndDrawRectRoom")
            {
                if (!ZFTools.JudgeInput(widthInput, 1, 100000000) || !ZFTools.JudgeInput(lengthInput, 1, 100000000))
                    return;
                // In the resize request, paramsAry.height carries the room's length from
                // lengthInput, and the floor height goes in RoomHeight.
                ctype.paramsAry.width = double.Parse(widthInput.text);
                ctype.paramsAry.height = double.Parse(lengthInput.text);
                ctype.paramsAry.RoomHeight = double.Parse(heightInput.text);
                DrawRoomScript.drawRoomScript.SetRoomLocation(JsonMapper.ToJson(ctype));
            }
            ctype.methodType = "sure_ChangeRoom";
            ctype.paramsAry.RoomName = nameInput.text;
            // paramsAry.height is reused here for the floor height, replacing the length that the
            // resize request above carried.
            ctype.paramsAry.height = double.Parse(heightInput.text);
            // 命名后还有未命名的房间时, 弹窗随即为它再打开
            Close();
            CUserInterface.userInterface.fnModify2DWall(JsonMapper.ToJson(ctype));
        });
    }

    public override void Open(string json)
    {
        base.Open(json);
        ChangeType ctype = string.IsNullOrEmpty(json) ? new ChangeType() : JsonMapper.ToObject<ChangeType>(json);
        nameInput.text = string.Empty;
        // The floor height is shown in millimetres: metres × exceptNum (100) × furnitureScale
        // (10). For example, 2.8 m shows as "2800".
        heightInput.text = (ShareMethods.returnRoomHeight(null) * ShareMethods.exceptNum * ShareMethods.furnitureScale).ToString("F0");
        // "F0" drops decimals, so a width of 360.4 shows as "360".
        widthInput.text = ctype.paramsAry.width.ToString("F0");
        lengthInput.text = ctype.paramsAry.height.ToString("F0");
    }
}

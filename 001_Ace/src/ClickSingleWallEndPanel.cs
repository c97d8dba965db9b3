/*
 * Sets thickness, length and angle for the wall just drawn. The inputs are filled from the
 * ChangeType JSON given on opening. On confirm it writes the values back into a copy of that JSON
 * and sends it to DrawRoomScript.SetWallLengthseThinknessAngle.
 */
using LitJson;
using UnityEngine.UI;

/// <summary>
/// 画完一面墙后的墙体设置弹窗(厚度、长度、角度), 打开时给出 ChangeType JSON; 确定时按输入改刚画的墙
/// (SetWallLengthseThinknessAngle: 厚度、长度毫米, 角度度), 关闭按钮关闭它。
/// </summary>
public class ClickSingleWallEndPanel : UIBase
{
    public Button closeBtn;
    public InputField thicknessInput;
    public InputField lengthInput;
    public InputField angleInput;
    public Button sureBtn;

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
        sureBtn.onClick.AddListener(() =>
        {
            // Thickness must be 1 to 4999, length 1 to 100000000 and angle -360 to 360; if any
            // check fails, nothing is sent and the panel stays open.
            if (!ZFTools.JudgeInput(thicknessInput, 1, 4999) || !ZFTools.JudgeInput(lengthInput, 1, 100000000) || !ZFTools.JudgeInput(angleInput, -360, 360))
                return;
            // Starts from the opening JSON so that fields this panel does not edit are sent back
            // unchanged.
            ChangeType ctype = JsonMapper.ToObject<ChangeType>(JsonValue);
            ctype.paramsAry.Thickness = double.Parse(thicknessInput.text);
            ctype.paramsAry.length = double.Parse(lengthInput.text);
            ctype.paramsAry.angle = double.Parse(angleInput.text);
            DrawRoomScript.drawRoomScript.SetWallLengthseThinknessAngle(JsonMapper.ToJson(ctype));
            Close();
        });
    }

    public override void Open(string json)
    {
        base.Open(json);
        ChangeType ctype = JsonMapper.ToObject<ChangeType>(json);
        // "F0" rounds to whole numbers, for example 240.6 to "241", and an unedited field is sent
        // back as that rounded value.
        thicknessInput.text = ctype.paramsAry.Thickness.ToString("F0");
        lengthInput.text = ctype.paramsAry.length.ToString("F0");
        angleInput.text = ctype.paramsAry.angle.ToString("F0");
    }
}

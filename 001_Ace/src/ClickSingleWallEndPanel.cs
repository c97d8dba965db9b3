using LitJson;
using UnityEngine.UI;

/// <summary>
/// 画完一面墙后的墙体设置弹窗, 打开时给出 ChangeType JSON(厚度、长度、角度); 确定按输入改刚画的墙
/// (SetWallLengthseThinknessAngle); 关闭按钮关闭它。
/// </summary>
public class ClickSingleWallEndPanel : UIBase
{
    public Button closeBtn;
    public InputField lengthInput;
    public InputField thicknessInput;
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
            double angle;
            if (!ZFTools.JudgeInput(lengthInput, 1, 100000000) || !ZFTools.JudgeInput(thicknessInput, 1, 100000000) || !double.TryParse(angleInput.text, out angle))
                return;
            ChangeType ctype = JsonMapper.ToObject<ChangeType>(JsonValue);
            ctype.paramsAry.length = double.Parse(lengthInput.text);
            ctype.paramsAry.Thickness = double.Parse(thicknessInput.text);
            ctype.paramsAry.angle = angle;
            DrawRoomScript.drawRoomScript.SetWallLengthseThinknessAngle(JsonMapper.ToJson(ctype));
            Close();
        });
    }

    public override void Open(string json)
    {
        base.Open(json);
        ChangeType ctype = JsonMapper.ToObject<ChangeType>(json);
        lengthInput.text = ctype.paramsAry.length.ToString("F0");
        thicknessInput.text = ctype.paramsAry.Thickness.ToString("F0");
        angleInput.text = ctype.paramsAry.angle.ToString("F0");
    }
}

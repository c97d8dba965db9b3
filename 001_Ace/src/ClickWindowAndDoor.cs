/*
 * Edits a clicked wall in 2D. Every action is sent as ChangeType JSON with a methodType to
 * fnModify2DWall, and the messages never name the wall. Confirm sends only the new length;
 * separate adds a point in the middle of the wall; the four arrows nudge it. Delete hands over to
 * UnityToPC.
 */
using LitJson;
using UnityEngine.UI;

/// <summary>
/// 2D视图点击墙体的弹窗, 打开时给出 ChangeType JSON(methodType "ClickWall": 长度、厚度、角度)。
/// 确定按输入的长度改墙长("sure_WallAndPoint"), 拆分在墙中间加点("separate_WallAndPoint"), 删除先询问,
/// 上下左右微调墙的位置("finetuning_2DWall"); 关闭按钮关闭它。
/// </summary>
public class ClickWindowAndDoor : UIBase
{
    public Button closeBtn;
    public InputField lengthInput;
    public Text thicknessText;
    public Button sureBtn;
    public Button separateBtn;
    public Button delBtn;
    public Button leftBtn;
    public Button rightBtn;
    public Button upBtn;
    public Button downBtn;

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
        sureBtn.onClick.AddListener(() =>
        {
            // Length must be 1 to 100000000; otherwise nothing is sent and the panel stays open.
            if (!ZFTools.JudgeInput(lengthInput, 1, 100000000))
                return;
            ChangeType ctype = new ChangeType();
            ctype.paramsAry.length = double.Parse(lengthInput.text);
            Send("sure_WallAndPoint", ctype);
            Close();
        });
        separateBtn.onClick.AddListener(() =>
        {
            Send("separate_WallAndPoint", new ChangeType());
            Close();
        });
        delBtn.onClick.AddListener(() =>
        {
            // The panel closes before the delete request is made, so it does not stay behind
            // whatever asks for confirmation.
            Close();
            UnityToPC.unityToPC._UserLongpressDeleteWall();
        });
        leftBtn.onClick.AddListener(() => FineTuning("left"));
        rightBtn.onClick.AddListener(() => FineTuning("right"));
        upBtn.onClick.AddListener(() => FineTuning("up"));
        downBtn.onClick.AddListener(() => FineTuning("down"));
    }

    public override void Open(string json)
    {
        base.Open(json);
        ChangeType ctype = JsonMapper.ToObject<ChangeType>(json);
        lengthInput.text = ctype.paramsAry.length.ToString("F0");
        // Thickness is only displayed here and cannot be edited.
        thicknessText.text = ctype.paramsAry.Thickness.ToString("F0");
    }

    /// <summary>
    /// Nudging sends only the direction and keeps the panel open, so it can be pressed repeatedly.
    /// </summary>
    private void FineTuning(string direction)
    {
        ChangeType ctype = new ChangeType();
        ctype.paramsAry.changeType = direction;
        Send("finetuning_2DWall", ctype);
    }

    private void Send(string method, ChangeType ctype)
    {
        ctype.methodType = method;
        CUserInterface.userInterface.fnModify2DWall(JsonMapper.ToJson(ctype));
    }
}

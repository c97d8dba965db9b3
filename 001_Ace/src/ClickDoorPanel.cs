/*
 * Edits a clicked door or window in 2D. It fills the inputs from the JSON it is opened with and
 * sends each action as ChangeType JSON to fnModify2DWall. Each action's methodType gets the
 * "_2DDoorAndWindow" suffix. Mirroring cycles through MirrorEnum and leaves the panel open, while
 * confirming or deleting closes it.
 */
using System;
using LitJson;
using UnityEngine.UI;

/// <summary>
/// 2D视图点击门窗的弹窗, 打开时给出 ChangeType JSON(methodType "ClickWindow": 尺寸、离地高度、镜像)。
/// 每个修改以 "_2DDoorAndWindow" 结尾的方法名发给2D编辑(确定尺寸、镜像、删除), 如3D门窗弹窗; 关闭按钮关闭它。
/// </summary>
public class ClickDoorPanel : UIBase
{
    public Button closeBtn;
    public Button sureBtn;
    public InputField widthInput;
    public InputField heightIput;
    public InputField disLandInput;
    public Button delBtn;
    public Button mirrorBtn;
    private const string exterion = "_2DDoorAndWindow";

    /// <summary>
    /// Position in the MirrorEnum cycle, seeded in Open from the current mirror value.
    /// </summary>
    public int EnumIndex { get; private set; }

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
        sureBtn.onClick.AddListener(() =>
        {
            // Height and width must be between 10 and 100000000, and the floor margin between 0
            // and the room height from the opening JSON; if any check fails, nothing is sent and
            // the panel stays open.
            if (!ZFTools.JudgeInput(heightIput, 10, 100000000) || !ZFTools.JudgeInput(widthInput, 10, 100000000) || !ZFTools.JudgeInput(disLandInput, 0, CType.paramsAry.RoomHeight))
                return;
            // CType parses JsonValue again on every read, so this is a fresh object that carries
            // the opening data plus the three new values.
            ChangeType ctype = CType;
            ctype.paramsAry.height = double.Parse(heightIput.text);
            ctype.paramsAry.width = double.Parse(widthInput.text);
            ctype.paramsAry.margin = double.Parse(disLandInput.text);
            CombineMethod("sure", ctype);
            Close();
        });
        delBtn.onClick.AddListener(() =>
        {
            CombineMethod("delete", CType);
            Close();
        });
        mirrorBtn.onClick.AddListener(() =>
        {
            EnumIndex++;
            // Advances to the next of four enum values; the enum names carry a one-letter prefix,
            // which Substring removes before the value is sent.
            string mirrorValue = ((MirrorEnum)(EnumIndex % 4)).ToString();
            // The mirror message carries only MirrorValue, not the rest of the opening data.
            ChangeType ctype = new ChangeType();
            ctype.paramsAry.MirrorValue = mirrorValue.Substring(1, mirrorValue.Length - 1);
            CombineMethod("mirror", ctype);
        });
    }

    public override void Open(string str)
    {
        base.Open(str);
        heightIput.text = CType.paramsAry.height.ToString("F0");
        widthInput.text = CType.paramsAry.width.ToString("F0");
        disLandInput.text = CType.paramsAry.margin.ToString("F0");
        // Looks up "a" plus the current MirrorValue among MirrorEnum's names; for example "01" is
        // looked up as "a01". Any value without a matching name starts the cycle at 0.
        EnumIndex = Enum.IsDefined(typeof(MirrorEnum), "a" + CType.paramsAry.MirrorValue) ? (int)Enum.Parse(typeof(MirrorEnum), "a" + CType.paramsAry.MirrorValue) : 0;
    }

    private void CombineMethod(string method, ChangeType ctype)
    {
        // For example "sure" becomes "sure_2DDoorAndWindow".
        ctype.methodType = method + exterion;
        CUserInterface.userInterface.fnModify2DWall(JsonMapper.ToJson(ctype));
    }

    private ChangeType CType
    {
        get { return JsonMapper.ToObject<ChangeType>(JsonValue); }
    }
}

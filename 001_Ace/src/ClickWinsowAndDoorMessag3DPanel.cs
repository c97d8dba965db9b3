/*
 * Edits one 3D door or window in a popup. On open it fills the height, width and margin inputs and
 * the mirror counter from the panel's JSON. The sure, delete and mirror buttons each send a
 * ChangeType as JSON through fnModifyDoorAndWindow3D. The method type sent is the action name with
 * "_3DDoorAndWindow" appended, for example "sure_3DDoorAndWindow".
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class ClickWinsowAndDoorMessag3DPanel : UIBase
{
    public Button closeBtn;
    public Button sureBtn;
    public InputField widthInput;
    public InputField heightIput;
    public InputField disLandInput;
    public Button delBtn;
    public Button mirrorBtn;
    private const string exterion = "_3DDoorAndWindow";

    public int EnumIndex { get; private set; }

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
        sureBtn.onClick.AddListener(() =>
        {
            // All three inputs are checked before parsing; the margin may not exceed the room
            // height. On a failed check the panel stays open.
            if (!ZFTools.JudgeInput(heightIput, 10, 100000000) || !ZFTools.JudgeInput(widthInput, 10, 100000000)||!ZFTools.JudgeInput(disLandInput,0,CType.paramsAry.RoomHeight))
                return;
            // CType deserializes again on every read, so one copy is kept here and changed before
            // sending.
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
            // The counter wraps over four mirror states, so 3 → 4 gives index 0.
            int index = EnumIndex%4;
            String mirrorValue = ((MirrorEnum) index).ToString();
            // Drops the first character of the enum name; Initialized adds the "a" prefix back
            // when parsing.
            string str = mirrorValue.Substring(1, mirrorValue.Length - 1);
            Mirror(str);
        });
    }

    public override void Open(string str)
    {
        base.Open(str);
        Initialized();
    }

    private void Initialized()
    {
        IsPopup = true;
        UIBaseManger.AddPop(this);
        heightIput.text = CType.paramsAry.height.ToString("F0");
        widthInput.text = CType.paramsAry.width.ToString("F0");
        disLandInput.text = CType.paramsAry.margin.ToString("F0");
        // Enum.Parse throws if no MirrorEnum member matches "a" plus the stored value.
        EnumIndex = (int)Enum.Parse(typeof(MirrorEnum), "a" + CType.paramsAry.MirrorValue);
    }

    /// <summary>
    /// 门窗方向镜像
    /// </summary>
    /// <param name="value"></param>
    private void Mirror(string value)
    {
        // Sends a new ChangeType with only MirrorValue set, not the panel's current data.
        ChangeType ctype = new ChangeType();
        ctype.paramsAry.MirrorValue = value;
        CombineMethod("mirror", ctype);
    }



    private void CombineMethod(string method, ChangeType ctype)
    {
        ctype.methodType = string.Format("{0}{1}", method, exterion);
        string json = JsonMapper.ToJson(ctype);
        CUserInterface.userInterface.fnModifyDoorAndWindow3D(json);
    }

    /// <summary>
    /// 数据类型
    /// </summary>
    private ChangeType CType
    {
        get { return JsonMapper.ToObject<ChangeType>(JsonValue); }
    }
}

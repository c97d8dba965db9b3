/*
 * Yes/no popup that returns the user's choice through a callback: close passes true and continue
 * passes false.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 是否放弃优化算法
/// </summary>
public class DrawMessageTipsPanel : UIBase
{
    private UnityAction<bool> callBack;
    public Text text;
    public Button closeBtn;
    public Button continueBtn;
    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            if(callBack!=null)
                callBack(true);
            Close();
        });
        continueBtn.onClick.AddListener(() =>
        {
            if(callBack!=null)
                callBack(false);
            Close();
        });
    }


    public void Open(string tips,UnityAction<bool> action)
    {
        // Reopens with the panel's existing JsonValue; only the text and callback change.
        Open(JsonValue);
        text.text = tips;
        callBack = action;
    }

    public override void Close()
    {
        base.Close();
        // Clearing the callback on every close means each Open call must supply its action again.
        callBack = null;
    }
}

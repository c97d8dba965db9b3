using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提示确认框: a message with a cancel and a confirm button. A button whose text is empty is
/// hidden, so a forced choice has no cancel. The choice is handed to the callback.
/// </summary>
public class PersonAlertPanel : UIView
{
    public Text messageText;
    public Button cancelBtn;
    public Button okBtn;

    private Action<bool> callback;

    public override void Init()
    {
        cancelBtn.onClick.AddListener(() => Choose(false));
        okBtn.onClick.AddListener(() => Choose(true));
    }

    public void alertMessage(string message, string cancelText, string okText, Action<bool> callback)
    {
        this.callback = callback;
        messageText.text = message;
        cancelBtn.GetComponentInChildren<Text>().text = cancelText;
        cancelBtn.gameObject.SetActive(!string.IsNullOrEmpty(cancelText));
        okBtn.GetComponentInChildren<Text>().text = okText;
        okBtn.gameObject.SetActive(!string.IsNullOrEmpty(okText));
        Open();
    }

    private void Choose(bool isTrue)
    {
        Close();
        if (callback != null)
        {
            callback(isTrue);
        }
    }
}

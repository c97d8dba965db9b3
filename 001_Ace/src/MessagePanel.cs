/*
 * Shows a short message: ShowTipsMessgae opens the panel with the text, and a coroutine closes it
 * after one second.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 临时消息
/// </summary>
public class MessagePanel : UIBase
{
    public Text text;
    private Transform self;

    /// <summary>
    /// 用于户型库的退出提示
    /// </summary>
    public void ShowTipsMessgae(string message)
    {
        Open(string.Empty);
        text.text = message;
        StartCoroutine(ShowTimers());
    }

    IEnumerator ShowTimers()
    {
        yield return new WaitForSeconds(1);
        Close();
    }

    public override void Close()
    {
        StopCoroutine("ShowTimers");
        base.Close();
    }

}

/*
 * Opens a tip panel showing a message and closes it after one second; Close also stops a pending
 * timer so it cannot fire later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TipsPanel : UIView
{
    public Text text;
    Transform self;
    private Coroutine _coroutine;

    public void ShowTipsMessgae(string message)
    {
        Open();
        text.text = message;
        _coroutine = StartCoroutine(WaitTimer());
    }
    IEnumerator WaitTimer()
    {
        yield return new WaitForSeconds(1f);
        Close();
    }
    /// <summary>
    /// Stopping the coroutine first keeps a manual Close from being followed by a second, timed
    /// Close.
    /// </summary>
    public override void Close()
    {
        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);
            _coroutine = null;
        }
        base.Close();
    }
}

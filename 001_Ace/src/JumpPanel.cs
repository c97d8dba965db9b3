/*
 * Page-jump dialog. Open sets the highest allowed page and a callback, the close button reports
 * -1, and the jump button reports the typed page number.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class JumpPanel:UIView
{
    #region ui字段
    public Action<int> callback;
    public Button closeBtn;
    public InputField mInput;
    public Button jumpBtn;

    #endregion
    public Transform mTrans;

    private int maxCount;



    public override void Init()
    {
        closeBtn.onClick.AddListener(delegate()
        {
            Close();
            if(callback!=null)
            {
                // -1 tells the caller that no page was chosen.
                callback.Invoke(-1);
            }
        });
        jumpBtn.onClick.AddListener(delegate ()
        {
            Close();
            // An empty input closes the dialog without calling back at all.
            if(string.IsNullOrEmpty(mInput.text))
            {
                return;
            }
            if(callback!=null)
            {
                callback.Invoke(int.Parse(mInput.text));
            }
        });
        // Clears any text that is not an integer from 1 to maxCount. For example, with maxCount
        // 10, "12" shows a range tip and is cleared, while "0", "-3" and "abc" are cleared
        // silently. This keeps int.Parse on the jump button to valid page numbers.
        mInput.onValueChanged.AddListener(delegate(string n ) {
            int current=0;
            if(int.TryParse(n,out current))
            {
                if(current>maxCount)
                {
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae("输入的页码超出范围", 5f);
                    mInput.text=string.Empty;
                }
                if(current<=0)
                {
                    mInput.text=string.Empty;
                }
            }else{
                mInput.text=string.Empty;
            }
        });

    }
    public void Open(Action<int> callback, int maxCount)
    {
        base.Open();
        mInput.text = string.Empty;
        this.maxCount = maxCount;
        this.callback = callback;
    }

    public void SetPosition(Vector3 pos)
    {
        // The z coordinate is always forced to 0.
        mTrans.position = new Vector3(pos.x, pos.y, 0);
    }
}

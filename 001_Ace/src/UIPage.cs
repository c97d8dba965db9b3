/*
 * A single page-number button in a pager: its Text child holds the label and its Mask image marks
 * selection. Clicking a number asks PageContentManger to highlight that page. Clicking the "..."
 * entry shows the mask and opens JumpPanel at the mouse, and the chosen index comes back through
 * callback.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIPage : MonoBehaviour {

    /// <summary>
    /// 对应的面板图片
    /// </summary>
    private Image image;

    /// <summary>
    /// 获取或者设置,用于脚本外部操作
    /// </summary>
    public Image GetImage
    {
        // Finds the child named Mask on first use and caches it; without such a child the lookup
        // fails with a null reference.
        get
        {
            if (image == null)
            {
                image = transform.Find("Mask").GetComponent<Image>();
            }
            return image;
        }
        set { image = value; }
    }
    /// <summary>
    /// 面版对应的文本
    /// </summary>
    private Text text;
    /// <summary>
    /// 获取或者设置,用于脚本以外操作
    /// </summary>
    public Text GetText
    {
        // Same lazy lookup as GetImage, for the child named Text.
        get
        {
            if (text == null)
            {
                text = transform.Find("Text").GetComponent<Text>();
            }
            return text;
        }
        set { text = value; }
    }

    /// <summary>
    /// 点击后的结果页面
    /// </summary>
    private UIPage currentGame;

    void Start()
    {
        EventTriggerListener.Get(gameObject).onClick = ClickBack;
    }

    /// <summary>
    /// 回调
    /// </summary>
    /// <param name="go"></param>
    void ClickBack(GameObject go)
    {
        // The label is read from the second child rather than through GetText, so a Text must stay
        // at child index 1.
        string cureentStr = transform.GetChild(1).GetComponent<Text>().text;
        UIPage upage = PageContentManger.Instance.FindUIPageWithText(cureentStr);
        currentGame = upage;
        if (cureentStr.Equals("..."))
        {
            GetImage.gameObject.SetActive(true);
            UIManger.Instance.OpenPanel<JumpPanel>().SetPosition(Input.mousePosition);
            UIManger.Instance.OpenPanel<JumpPanel>().Open(callback, PageContentManger.Instance.maxPageIndex);
        }
        else
        {
            // A numbered page is highlighted only if PageContentManger finds a page with that
            // label.
            if (upage)
            {
                PageContentManger.Instance.ActivatUIPageImage(gameObject);
            }
        }
    }

    /// <summary>
    /// 页码选择回调
    /// </summary>
    /// <param name="index"></param>
    private void callback(int index)
    {
        // An index of 0 or below counts as cancel and hides currentGame's mask; a positive index
        // is passed as text to UpdateJumpNumber.
        if (index <= 0)
        {
            currentGame.GetImage.gameObject.SetActive(false);
            return;
        }
        PageContentManger.Instance.UpdateJumpNumber(index.ToString());
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 页码栏: keeps the UIPage buttons under it, marks the chosen one, and shows the page typed into
/// the jump dialog on the "..." button.
/// </summary>
public class PageContentManger : MonoBehaviour
{
    public static PageContentManger Instance;

    /// <summary>
    /// 最大页码
    /// </summary>
    public int maxPageIndex;

    private UIPage jumpPage;

    void Awake()
    {
        Instance = this;
    }

    public UIPage FindUIPageWithText(string text)
    {
        foreach (UIPage page in GetComponentsInChildren<UIPage>(true))
        {
            if (page.GetText.text == text)
            {
                if (text == "...") jumpPage = page;
                return page;
            }
        }
        return null;
    }

    /// <summary>
    /// 只显示选中页码的遮罩
    /// </summary>
    public void ActivatUIPageImage(GameObject selected)
    {
        foreach (UIPage page in GetComponentsInChildren<UIPage>(true))
        {
            page.GetImage.gameObject.SetActive(page.gameObject == selected);
        }
    }

    public void UpdateJumpNumber(string number)
    {
        if (jumpPage == null) return;
        jumpPage.GetText.text = number;
        ActivatUIPageImage(jumpPage.gameObject);
    }
}

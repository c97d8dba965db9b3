using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 弹窗活动: the popup reminders shown on the first open of the home panel, one picture at a time with
/// its title. The picture opens the activity list (ActivityPanel), whose browser shows the pages.
/// </summary>
public class ShowActivityPanel : UIView
{
    public Button closeBtn;
    public Button leftBtn;
    public Button rightBtn;
    public Button imageBtn;
    public RawImage image;
    public Text titleText;

    private List<string> urls = new List<string>();
    private List<string> titles = new List<string>();
    private int index;

    public override void Init()
    {
        closeBtn.onClick.AddListener(() => { Close(); });
        leftBtn.onClick.AddListener(() => { Show(index - 1); });
        rightBtn.onClick.AddListener(() => { Show(index + 1); });
        imageBtn.onClick.AddListener(() =>
        {
            Close();
            UIManger.Instance.OpenPanel<ActivityPanel>().Open();
        });
    }

    public void InitTexture(List<string> urls, List<string> titles)
    {
        this.urls = urls;
        this.titles = titles;
    }

    public override void Open()
    {
        base.Open();
        Show(0);
    }

    private void Show(int i)
    {
        index = i;
        leftBtn.gameObject.SetActive(i > 0);
        rightBtn.gameObject.SetActive(i + 1 < urls.Count);
        titleText.text = titles[i];
        image.texture = null;
        StopAllCoroutines();
        StartCoroutine(GetTexture(urls[i]));
    }

    IEnumerator GetTexture(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error) && www.isDone)
        {
            image.texture = www.texture;
        }
    }
}

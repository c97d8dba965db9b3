/*
 * Shows an about-us page in an embedded browser and, from a folder list reply, builds a column of
 * numbered buttons that each load one folder's first file. Open points the browser at a fixed
 * page. The reply handler fills IntroductionItem and the pooled buttons. CallBack maps a clicked
 * button's numeric name back to a folder, recolors the buttons and sets the browser URL. Close
 * destroys the buttons and empties the folder list, so the next reply builds them again from
 * nothing.
 */
using System.Collections.Generic;
using ZenFulcrum.EmbeddedBrowser;
using UnityEngine;
using UnityEngine.UI;

public class AbortUsPanel : UIView
{
    public Button closeBtn;
    public Transform parent;
    public GameObject buttonPrefab;
    public Text txtNoRecords;

    public Browser brower;
    List<ButtonNode> buttonPool = new List<ButtonNode>();
    private Color selectColor = PCController.textGreenColor;
    private Color defaultColor = new Color(1f, 1f, 1f, 1f);

    List<GetIntroductionFolders> IntroductionItem { get; set; }


    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
        IntroductionItem = new List<GetIntroductionFolders>();
        // While the browser reports a raw load in progress, the shared loading overlay is shown,
        // and it is closed on the next state change that is not loading. Both steps are skipped
        // when no overlay instance exists.
        brower.onNavStateChange += () =>
        {
            if (brower.IsLoadingRaw)
            {
                if (LoadingPanel.loadingPanel != null)
                {
                    LoadingPanel.loadingPanel.openLoading("正在加载，请稍后");
                }
            }
            else
            {
                if (LoadingPanel.loadingPanel != null)
                    LoadingPanel.loadingPanel.closeLoading();
            }
        };
        brower.onTextureUpdated += () =>
        {
            Debug.Log("xxxxx...");
        };
        // Removing before adding keeps a single subscription for this instance even if Init runs
        // more than once.
        BrowserNative.zfb_getImage -= GetImage;
        BrowserNative.zfb_getImage += GetImage;
    }
    BrowserNative.RenderData renderData;

    BrowserNative.RenderData RenderData { get => renderData; set { renderData = value; Debug.Log(value.pixels + "  " + value.w + "  " + value.h); } }

    /// <summary>
    /// Calls the other handlers on the native image delegate and returns the last result through
    /// the RenderData setter, which logs its pixels and size. Handlers whose target is any
    /// AbortUsPanel are skipped, which also stops this method from invoking itself recursively. If
    /// no other handler remains, the render data stored earlier is returned.
    /// </summary>
    private BrowserNative.RenderData GetImage(int id, bool state)
    {
        foreach (System.Delegate d in BrowserNative.zfb_getImage.GetInvocationList())
        {
            if (!(d.Target is AbortUsPanel))
                renderData = (BrowserNative.RenderData)d.DynamicInvoke(id, state);
        }
        return RenderData;
    }

    public override void Open()
    {
        base.Open();
        brower.Url = "http://api.example/about_us.html";
    }

    /// <summary>
    /// 获取目录回调
    /// </summary>
    private void GetGetIntroductionCallBack(bool state, GetIntroductionReponseData data)
    {
        if (data.IsOperationSuccess)
        {
            if (data.Result.Folders.Count > 0)
            {
                IntroductionItem = data.Result.Folders;
                // Each listener captures its own copy of i, because a C# for loop shares one
                // variable and a lambda over it would see its final value.
                if (CreatePool(data.Result.Folders.Count))
                {
                    for (int i = 0; i < data.Result.Folders.Count; i++)
                    {
                        int index = i;
                        buttonPool[i].item.SetActive(true);
                        buttonPool[i].item.GetComponent<Button>().onClick.AddListener(() =>
                        {
                            CallBack(buttonPool[index].item);
                        });
                        buttonPool[i].text.text = data.Result.Folders[i].Name;
                    }
                }
                CallBack(buttonPool[0].item);
            }
            SetNoRecordMsg(true);
        }
        else
        {
            UIManger.Instance.OpenPanel<TipsPanel>().ShowTipsMessgae(data.ErrorMessage);
        }
    }

    /// <summary>
    /// 回调
    /// </summary>
    private void CallBack(GameObject go)
    {
        int index;
        // Button names are 1-based positions set by CreatePool. Name "3" highlights buttonPool[2]
        // and loads the first file URL of IntroductionItem[2], and every other button gets the
        // default colors. A name that does not parse changes nothing.
        if (int.TryParse(go.name, out index))
        {
            for (int i = 0; i < buttonPool.Count; i++)
            {
                if (index - 1 == i)
                {
                    buttonPool[i].image.color = selectColor;
                    buttonPool[i].text.color = Color.white;
                }
                else
                {
                    buttonPool[i].image.color = defaultColor;
                    buttonPool[i].text.color = Color.black;
                }
            }
            SetUrl(IntroductionItem[index - 1].Files[0].Url);
        }
    }

    /// <summary>
    /// 设置url
    /// </summary>
    private void SetUrl(string url)
    {
        brower.Url = url;
    }

    /// <summary>
    /// Grows the pool to at least count buttons without destroying existing ones, then hides all of
    /// them so the caller reactivates only the first count. With 2 pooled and count 5, buttons
    /// named "3", "4" and "5" are added. Returns false only when no prefab is set.
    /// </summary>
    private bool CreatePool(int count)
    {
        if (buttonPrefab == null)
        {
            return false;
        }
        if (buttonPool == null)
        {
            buttonPool = new List<ButtonNode>();
        }
        for (int i = buttonPool.Count; i < count; i++)
        {
            GameObject item = GameObject.Instantiate(buttonPrefab);
            item.name = (i + 1).ToString();
            item.transform.localEulerAngles = Vector3.zero;
            item.transform.localScale = Vector3.one;
            item.transform.SetParent(parent, false);
            ButtonNode node = new ButtonNode();
            node.item = item;
            node.image = item.transform.GetComponent<Image>();
            node.text = item.transform.Find("Text").GetComponent<Text>();
            buttonPool.Add(node);
        }
        for (int i = 0; i < buttonPool.Count; i++)
        {
            buttonPool[i].item.SetActive(false);
        }
        return true;
    }

    private void SetNoRecordMsg(bool NotFirstLoad)
    {
        if (IntroductionItem.Count == 0 && NotFirstLoad)
        {
            txtNoRecords.text = "目前尚无记录！";
        }
        else
        {
            txtNoRecords.text = string.Empty;
        }
    }
    public override void Close()
    {
        base.Close();
        IntroductionItem.Clear();
        SetNoRecordMsg(false);

        if (buttonPool != null)
        {
            for (int i = 0; i < buttonPool.Count; i++)
            {
                // Once the buttons are destroyed and the pool is cleared, the next CreatePool
                // starts naming from "1" again.
                GameObject.DestroyImmediate(buttonPool[i].item);
            }
            buttonPool.Clear();
        }
    }
    public class ButtonNode
    {
        public GameObject item;
        public Image image;
        public Text text;
    }
}

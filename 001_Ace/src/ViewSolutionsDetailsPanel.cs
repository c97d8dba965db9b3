/*
 * Shows one layout solution as a pager over its images and a pooled list of its products.
 * Initialize stores the response, registers each image URL with a null texture and sets the page
 * count. Open then starts one download per image and fills one product row per item, loading each
 * thumbnail on its own. Setting PageIndex clamps the value, toggles the arrows, updates the page
 * text and shows the cached texture, or the mask while it is still null. Close clears the cache,
 * stops downloads and hides rows, so Initialize must run again before the next Open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Color = UnityEngine.Color;

/// <summary>
/// 套餐详情
/// </summary>
public class ViewSolutionsDetailsPanel : UIView
{
    /// <summary>
    /// 关闭按钮
    /// </summary>
    public Button closeBtn;

    /// <summary>
    /// 图形化按钮
    /// </summary>
    public Button to3DBtn;

    /// <summary>
    /// 收藏按钮
    /// </summary>
    public Button favrioutnBtn;

    /// <summary>
    /// 编辑
    /// </summary>
    public Button editorBtn;

    /// <summary>
    /// 另存为
    /// </summary>
    public Button saveAsBtn;

    /// <summary>
    /// 大图
    /// </summary>
    public RawImage solutionImage;

    /// <summary>
    /// 左翻页按钮
    /// </summary>
    public Button leftBtn;

    /// <summary>
    /// 右翻页按钮
    /// </summary>
    public Button rightBtn;

    /// <summary>
    /// 家具预支体
    /// </summary>
    public GameObject furPrefab;

    /// <summary>
    /// 点击查看大图
    /// </summary>
    public Button showImageBtn;

    /// <summary>
    /// 家具父物体
    /// </summary>
    public Transform parent;

    /// <summary>
    /// 页码文本
    /// </summary>
    public Text pageText;

    /// <summary>
    /// 编辑或保存按钮
    /// </summary>
    public GameObject editOrSaveGame;

    /// <summary>
    /// 盖真
    /// </summary>
    public GameObject mask;

    /// <summary>
    /// 报价单接口数据
    /// </summary>
    private GetHouseLayoutSolutionDetailReponseData Result { get; set; }

    /// <summary>
    /// 图片链接集合
    /// </summary>
    public List<BuildingImages> imagesList;

    /// <summary>
    /// 图片值数据
    /// </summary>
    private Dictionary<string, Texture2D> insetsTextureList = new Dictionary<string, Texture2D>();

    /// <summary>
    /// 方案id
    /// </summary>
    private int solutionID;

    /// <summary>
    /// 方案的jsonValue
    /// </summary>
    private string jsonValue;

    /// <summary>
    /// 家具基类
    /// </summary>
    public class ProductNode
    {
        /// <summary>
        /// 家具模型
        /// </summary>
        public GameObject item;

        /// <summary>
        /// 家具图片
        /// </summary>
        public Image image;

        /// <summary>
        /// 文本值1
        /// </summary>
        public Text topText;

        /// <summary>
        /// 文本值2
        /// </summary>
        public Text infoText;
    }

    /// <summary>
    /// 家具集合
    /// </summary>
    private List<ProductNode> _nodeList;

    /// <summary>
    /// 编辑按钮状态
    /// </summary>
    private bool editorState = false;

    /// <summary>
    /// 当前页面索引
    /// </summary>
    private int pageIndex = 0;

    /// <summary>
    /// 页数
    /// </summary>
    public int PageCount = 0;

    /// <summary>
    /// 当前图片下标
    /// </summary>
    /// <value>The page index.</value>
    public int PageIndex
    {
        get
        {
            return pageIndex;
        }
        private set
        {
            // The picture is cleared first, so a page with no cached texture shows nothing instead
            // of the previous image.
            solutionImage.texture = null;
            // Values are clamped to the range 0 to PageCount: with PageCount 3, setting 5 stores 3
            // and setting -1 stores 0.
            if (value >= PageCount)
            {
                value = PageCount;
            }
            if (value <= 0)
            {
                value = 0;
            }
            // The left arrow shows past the first page and the right arrow when a further page
            // exists: with PageCount 3, index 0 gives (false, true) and index 2 gives (true,
            // false).
            ButtonState(value > 0, value + 1 < PageCount);
            pageIndex = value;
            TempIndex = value;
            // The page text is 1-based, so index 0 of 3 images reads 1/3.
            pageText.text = string.Format("{0}/{1}", (value + 1), PageCount);

            if (imagesList.Count > 0)
            {
                // The URL must already be a key, added in Initialize; a null value means its
                // download has not finished, so the mask covers the empty picture.
                if (imagesList.Count > value && insetsTextureList.ContainsKey(imagesList[value].ImageURL))
                {
                    if (insetsTextureList[imagesList[value].ImageURL] == null)
                    {
                        mask.SetActive(true);
                    }
                    else
                    {
                        mask.SetActive(false);
                    }
                    solutionImage.texture = insetsTextureList[imagesList[value].ImageURL];
                }
            }
            else
            {
                //第一次打开无数据
                pageText.text = string.Format("{0}/{1}", 0, PageCount);
                mask.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 收藏状态
    /// </summary>
    private bool favriout = false;

    /// <summary>
    /// 收藏按钮状态-set
    /// </summary>
    public bool Favriout
    {
        set { favriout = value; }
        get { return favriout; }
    }

    /// <summary>
    /// 默认加载图片
    /// </summary>
    public Texture2D defalutTex;

    /// <summary>
    /// 临时索引器
    /// </summary>
    private int TempIndex = 0;

    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        // CustomDetailsPanel is opened before this panel closes, so closing always returns there.
        closeBtn.onClick.AddListener(delegate ()
        {
            UIManger.Instance.OpenPanel<CustomDetailsPanel>().Open();
            this.Close();
        });

        // This button only toggles editOrSaveGame; the editor and save-as buttons inside it pass
        // state 0 or 1 to OpenExistingDesign.
        to3DBtn.onClick.AddListener(delegate {
            editorState = !editorState;
            editOrSaveGame.SetActive(editorState);
        });

        editorBtn.onClick.AddListener(delegate {
            To3DScenceClick(0);
        });

        saveAsBtn.onClick.AddListener(delegate {
            To3DScenceClick(1);
        });

        favrioutnBtn.onClick.AddListener(delegate ()
        {
            Favriout = !Favriout;
        });

        leftBtn.onClick.AddListener(delegate ()
        {
            // Arrow clicks go through the PageIndex setter, which clamps the value and redraws the
            // page.
            PageIndex--;
        });

        rightBtn.onClick.AddListener(delegate ()
        {
            PageIndex++;
        });
        showImageBtn.onClick.AddListener(SingleImageClick);
        editorState = false;
        editOrSaveGame.SetActive(editorState);

        // Three hidden product rows are created ahead of time; Open adds more only when a solution
        // has more products.
        CreatePool(3);
        mask.SetActive(false);
    }

    /// <summary>
    /// 初始化显示数据
    /// </summary>
    /// <param name="result"></param>
    public void Initialize(GetHouseLayoutSolutionDetailReponseData result, int id)
    {
        // A null result returns at once and leaves all existing state unchanged.
        if (result == null)
        {
            return;
        }
        Result = result;
        // Any exception while reading the images or inserting SolutionArea is only logged;
        // PageIndex and solutionID are still set afterwards.
        try
        {
            imagesList = Result.Images;

            PageCount = imagesList.Count;
            if (result.Images.Count > 0)
            {
                for (int i = 0; i < imagesList.Count; i++)
                {
                    // Empty URLs are skipped and a repeated URL keeps a single entry, so pages
                    // with the same URL share one texture.
                    if (!string.IsNullOrEmpty(imagesList[i].ImageURL) && !insetsTextureList.ContainsKey(imagesList[i].ImageURL))
                    {
                        insetsTextureList.Add(imagesList[i].ImageURL, null);
                    }
                }
            }

            PCDatabase.pcDatabase.InsertLocation(result.SolutionArea);
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
        // Setting index 0 draws the first page, which shows the mask because its texture is still
        // null, and sets the arrows.
        PageIndex = 0;
        solutionID = id;
    }

    /// <summary>
    /// 获得小图
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    IEnumerator GetSmallTextrue(string str)
    {
        WWW www = new WWW(str);
        yield return www;
        if (string.IsNullOrEmpty(www.error) && www.isDone)
        {
            var texture2D = www.texture;
            // The texture is stored only while the URL is still a key with a null value, so a
            // texture that is already loaded is not replaced.
            if (insetsTextureList.ContainsKey(str) && insetsTextureList[str] == null)
            {
                insetsTextureList[str] = texture2D;
            }
            // After any download ends, the current page is applied again if its own texture is now
            // present, which hides the mask and shows the image.
            if (insetsTextureList[imagesList[PageIndex].ImageURL] != null && TempIndex==PageIndex)
            {
                PageIndex = TempIndex;
            }
        }
    }

    /// <summary>
    /// 加载png大图片
    /// </summary>
    /// <param name="str"></param>
    /// <param name="image"></param>
    /// <returns></returns>
    IEnumerator LoadSprite(string str, Image image)
    {
        WWW www = new WWW(str);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            Texture2D t = www.texture;
            // The sprite covers the whole texture with a centred pivot.
            Sprite sprite = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
            image.sprite = sprite;
        }
    }

    public override void Open()
    {
        base.Open();
        //判断是否存在警告面板，如果存在，则关闭
        if (LoadingPanel.loadingPanel != null && LoadingPanel.loadingPanel.gameObject.activeSelf)
        {
            LoadingPanel.loadingPanel.closeLoading();
        }
        //这里加载图片
        if (imagesList.Count > 0 && imagesList != null)
        {
            for (int i = 0; i < imagesList.Count; i++)
            {
                // Downloads start only while the object is active, because StartCoroutine cannot
                // run on an inactive GameObject.
                if (!string.IsNullOrEmpty(imagesList[i].ImageURL) && gameObject.activeSelf)
                {
                    StartCoroutine(GetSmallTextrue(imagesList[i].ImageURL));
                }
            }
        }
        // CreatePool grows the rows to the product count and hides them all; the rows are then
        // shown and filled in order, so row i shows product i. For example, with 5 products and 3
        // pooled rows, rows 3 and 4 are added and rows 0 to 4 are shown.
        if (CreatePool(Result.Products.Count) && Result.Products.Count > 0)
        {
            for (int i = 0; i < Result.Products.Count; i++)
            {
                _nodeList[i].item.SetActive(true);
                // The top text reads [ProductID]Name; the info text joins ProductID, PriceID and
                // Name with dashes and then appends the count.
                _nodeList[i].topText.text = string.Format("[{0}]{1}", Result.Products[i].ProductID, Result.Products[i].Product.Name);
                _nodeList[i].infoText.text = string.Format("{0}-{1}-{2} ", Result.Products[i].ProductID,Result.Products[i].PriceID, Result.Products[i].Product.Name) + string.Format("数量{0}", Result.Products[i].Count);
                if (gameObject.activeSelf)
                {
                    StartCoroutine(LoadSprite(Result.Products[i].Product.SmallImageURL, _nodeList[i].image));
                }
            }
        }
    }

    /// <summary>
    /// 图形化编辑方案按钮
    /// </summary>
    private void To3DScenceClick(int stateID)
    {
        //查看自定义套餐
        PCController.pcController.OpenExistingDesign(Result, this.solutionID, stateID);
    }

    /// <summary>
    /// 点击子图标打开大图
    /// </summary>
    private void SingleImageClick() {
        // Uses the backing field pageIndex; a page whose URL is not in the cache, such as an empty
        // one, opens nothing.
        if (!insetsTextureList.ContainsKey(imagesList[pageIndex].ImageURL)) {
            return;
        }
        LoadSolutionImagePanel lsolutionImagePanel = UIManger.Instance.OpenPanel<LoadSolutionImagePanel>();
        lsolutionImagePanel.Open();
        // A texture that has finished downloading is handed over directly.
        if (insetsTextureList[imagesList[pageIndex].ImageURL] != null)
        {
            lsolutionImagePanel.ViewFullimage(insetsTextureList[imagesList[pageIndex].ImageURL]);
        }
        else
        {
            //图片尚未加载完成，按链接重新加载当前这张图片
            lsolutionImagePanel.ViewFullImage(imagesList[pageIndex].ImageURL,insetsTextureList[imagesList[pageIndex].ImageURL]);
        }
    }

    /// <summary>
    /// 翻页显示方法
    /// </summary>
    /// <param name="left"></param>
    /// <param name="right"></param>
    private void ButtonState(bool left, bool right)
    {
        leftBtn.gameObject.SetActive(left);
        rightBtn.gameObject.SetActive(right);
    }

    public override void Close()
    {
        base.Close();
        //是否释放
        if (insetsTextureList.Count > 0 && insetsTextureList != null)
        {
            // After this clear, the next Initialize adds null entries again and the next Open
            // downloads every image again.
            insetsTextureList.Clear();
        }
        //不置为零会导致问题
        pageIndex = 0;
        // Stopping the coroutines cancels pending image and thumbnail downloads, so none of them
        // writes into the cleared cache after closing.
        this.StopAllCoroutines();
        editOrSaveGame.SetActive(false);
        TempIndex = 0;
        PageCount = 0;
        // Rows are hidden but kept, so the next CreatePool can reuse them.
        if (_nodeList != null)
        {
            foreach (var item in _nodeList)
            {
                item.item.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 创建节点对象池
    /// </summary>
    /// <param name="count"></param>
    private bool CreatePool(int count)
    {
        // Without a prefab this returns false, and Open then skips filling product rows.
        if (furPrefab == null)
        {
            return false;
        }

        if (_nodeList == null)
        {
            _nodeList = new List<ProductNode>();
        }
        // The loop starts at the current row count, so only missing rows are built: with 3 rows
        // and count 5, rows named 3 and 4 are created, and a count of 3 or less creates none.
        for (int i = _nodeList.Count; i < count; i++)
        {
            var item = Instantiate(furPrefab);
            item.name = i.ToString();
            item.transform.localEulerAngles = Vector3.zero;
            item.transform.localScale = Vector3.one;
            // Passing false to SetParent keeps the local rotation and scale set just above instead
            // of converting them from world space.
            item.transform.SetParent(parent, false);

            var node = new ProductNode();
            node.item = item;
            // Each prefab needs children named TopText, Text and Image; if one is missing, Find
            // returns null and GetComponent throws.
            node.topText = item.transform.Find("TopText").GetComponent<Text>();
            node.infoText = item.transform.Find("Text").GetComponent<Text>();
            node.image = item.transform.Find("Image").GetComponent<Image>();
            _nodeList.Add(node);
        }
        //当前对象池对象全部隐藏
        for (int i = 0; i < _nodeList.Count; i++)
        {
            _nodeList[i].item.SetActive(false);
        }
        return true;
    }
}

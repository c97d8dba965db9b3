/*
 * Builds a filter panel from category metadata and turns a picked option into a product query.
 * Setting MetaDataItem clears the old titles and fills table: a negative categoryID merges style,
 * brand and material names across all categories, and any other ID keeps only that category's
 * entries plus its price ranges and extra fields. Each table key becomes a title button under
 * titleParent. Clicking a title moves contentParent to just after it and refills it with that
 * key's options. Clicking an option maps the title and option to one SetFilterData call, which
 * opens ShowSingleProduct and closes this panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SingleItemFiltter : UIView
{
    public Text titleTxt;
    public Transform titleParent;
    public GameObject titleGame;

    public Transform contentParent;
    public GameObject contentGame;
    /// <summary>
    /// 单类目 数据
    /// </summary>
    private int categoryID;

    private object currentSelect;
    /// <summary>
    /// 只要修改 此哈希表就会动态的生成相应筛选条件
    /// </summary>
    private Dictionary<string, object> table;
    private List<string> styleList = new List<string>();
    private List<string> brandList = new List<string>();
    private List<string> materialList = new List<string>();
    private List<string> categoryList = new List<string>();
    private List<string> priceList = new List<string>();
    private List<PriceRangesChildData> priceData = new List<PriceRangesChildData>();
    private List<ProductExtraDatasData> extraData = new List<ProductExtraDatasData>();
    private List<string> filtList = new List<string>();
    private Dictionary<string, List<string>> filtDic = new Dictionary<string, List<string>>();
    private CategoryMetaReponseResultData metaDataItem;
    /// <summary>
    /// Assigning this rebuilds the whole panel at once, so Init must already have created table and
    /// InitCategoryID should already have been called.
    /// </summary>
    public CategoryMetaReponseResultData MetaDataItem
    {
        set { metaDataItem = value; UpdateMetaItem(value); }
        get { return metaDataItem; }
    }
    /// <summary>
    /// Old titles are destroyed before the lists are refilled, so the titles rebuilt at the end
    /// match only the new data.
    /// </summary>
    private void UpdateMetaItem(CategoryMetaReponseResultData data)
    {
        styleList.Clear();
        brandList.Clear();
        materialList.Clear();
        priceList.Clear();
        filtList.Clear();
        table.Clear();
        DestroyParentChild();
        // OnDestroy sets categoryID to -1, so a destroyed filter falls back to this merged mode; a
        // field never set stays 0 and uses the single-category branch.
        if (categoryID < 0)//多类目接口
        {
            // Names are merged across categories without duplicates, e.g. ["A","B"] and ["B","C"]
            // give A, B, C, and "全部" is then put first.
            foreach (var item in data.Styles)
            {
                foreach (var item1 in item.Names)
                {
                    if (!styleList.Contains(item1))
                        styleList.Add(item1);
                }
            }
            if (styleList.Contains(string.Empty)) { styleList.Remove(string.Empty); }
            if (!styleList.Contains("全部"))
                styleList.Insert(0, "全部");
            foreach (var item in data.BrandNames)
            {
                foreach (var item1 in item.Names)
                {
                    if (!brandList.Contains(item1))
                        brandList.Add(item1);
                }
            }
            if (brandList.Contains(string.Empty)) { brandList.Remove(string.Empty); }
            if (!brandList.Contains("全部"))
                brandList.Insert(0, "全部");
            foreach (var item in data.Materials)
            {
                foreach (var item1 in item.Names)
                {
                    if (!materialList.Contains(item1))
                        materialList.Add(item1);
                }
            }
            if (!materialList.Contains("全部"))
                materialList.Insert(0, "全部");
            if (materialList.Contains(string.Empty)) { materialList.Remove(string.Empty); }
            // These three entries are fixed; ClickContent turns "价格从低到高" into priceOrder 1 and the
            // other two into 0.
            priceList.Add("全部");
            priceList.Add("价格从高到低");
            priceList.Add("价格从低到高");

            // In this mode all four titles are added even when a list holds only "全部".
            table.Add("风格", styleList);
            table.Add("品牌", brandList);
            table.Add("材质", materialList);
            table.Add("价格区间", priceList);
        }
        else//单类目接口
        {
            // Only the first entry whose CategoryID matches is used; the break stops at it.
            foreach (var item in data.Styles)
            {
                if (item.CategoryID == categoryID)
                {
                    styleList.AddRange(item.Names);
                    if (!styleList.Contains("全部"))
                        styleList.Insert(0, "全部");
                    break;
                }
            }
            foreach (var item in data.BrandNames)
            {
                if (item.CategoryID == categoryID)
                {
                    brandList.AddRange(item.Names);
                    if (!brandList.Contains("全部"))
                        brandList.Insert(0, "全部");
                    break;
                }
            }
            foreach (var item in data.Materials)
            {
                if (item.CategoryID == categoryID)
                {
                    materialList.AddRange(item.Names);
                    if (!materialList.Contains("全部"))
                        materialList.Insert(0, "全部");
                    break;
                }
            }
            // A title is added only when a matching entry was found, in which case the list holds
            // at least "全部".
            if (styleList.Count > 0)
                table.Add("风格", styleList);
            if (brandList.Count > 0)
                table.Add("品牌", brandList);
            if (materialList.Count > 0)
                table.Add("材质", materialList);
            // Each matching price range contributes its Description, and "全部" is inserted once at
            // the front. ClickContent later splits every other description on '-' as "from-to",
            // e.g. "100-500".
            foreach (var item in data.PriceRangs)
            {
                if (item.CategoryID == categoryID)
                {
                    foreach (var item1 in item.PriceRanges)
                    {
                        priceList.Add(item1.Description);
                        if (!priceList.Contains("全部"))
                            priceList.Insert(0, "全部");
                    }
                }
            }
            if (priceList.Count > 0)
                table.Add("价格区间", priceList);

            // Each extra field of the category becomes its own title keyed by its Description.
            // tempData.Values refers to the same list as item1.Values, so the "全部" inserted here
            // also shows up in tempData. A repeated Description would make Dictionary.Add throw.
            foreach (var item in data.ProductExtraData)
            {
                if (item.CategoryID == categoryID)
                {
                    foreach (var item1 in item.ExtraDatas)
                    {
                        ExtraData tempData = new ExtraData();
                        tempData.ExtraConfID = item1.ConfID;
                        tempData.Values = item1.Values;
                        if (!item1.Values.Contains("全部"))
                            item1.Values.Insert(0, "全部");
                        if (item1.Values.Count > 0)
                            table.Add(item1.Description, tempData);
                    }

                }
            }
        }
        UpdateHashTable(table);
    }

    /// <summary>
    /// 根据哈希表 动态创建相应子类
    /// </summary>
    /// <param name="has"></param>
    private void UpdateHashTable(Dictionary<string, object> has)
    {
        // One title button is created per key, using the dictionary's enumeration order.
        foreach (var item in has.Keys)
        {
            CreateTitle(item);
        }
        // Moving contentParent to the end keeps the new titles ahead of it among its parent's
        // children.
        contentParent.SetAsLastSibling();
    }
    /// <summary>
    /// 创建相应选项多标题
    /// </summary>
    /// <param name="name"></param>
    private void CreateTitle(string name)
    {
        // The title's GameObject name is set to the key because GetChildLayout and CreateContent
        // find the data again by that name.
        GameObject title = GameObject.Instantiate(titleGame) as GameObject;
        title.name = name;
        title.transform.SetParent(titleParent, true);
        title.transform.localScale = Vector3.one;
        title.GetComponentInChildren<Text>().text = name;
        // The delegate captures this title, so each button reports its own GameObject.
        title.GetComponent<Button>().onClick.AddListener(delegate
        {
            ClickTitle(title);
        });
    }
    /// <summary>
    /// 点击标题后背景点击旋转
    /// </summary>
    /// <param name="go"></param>
    private void ClickTitle(GameObject go)
    {
        if (contentParent != null)
        {
            contentParent.SetParent(null, true);
        }
        int index = GetChildLayout(go);
        if (!IsClickSame(index))
        {
            // Only reached when a different title was open before; that title's arrow is turned
            // back to collapsed.
            titleParent.GetChild(clickTitleName).transform.Find("Image").localEulerAngles = new Vector3(0, 0, 180);
        }
        bool flag = go.transform.Find("Image").localEulerAngles.z == 180;
        if (flag)
        {
            go.transform.Find("Image").localEulerAngles = new Vector3(0, 0, 90);
        }
        else
        {
            go.transform.Find("Image").localEulerAngles = new Vector3(0, 0, 180);
            contentParent.SetAsLastSibling();
        }
        // Old option buttons are removed from the end backwards, so the remaining indices stay
        // valid while destroying.
        if (contentParent.childCount > 0)
        {
            for (int i = contentParent.childCount - 1; i >= 0; i--)
            {
                GameObject.DestroyImmediate(contentParent.GetChild(i).gameObject);
            }
        }
        contentParent.SetParent(titleParent, true);
        contentParent.gameObject.SetActive(flag);
        CreateContent(go.name);
        contentParent.SetSiblingIndex(index + 1);
        clickTitleName = index;
    }
    /// <summary>
    /// Returns true when nothing has been clicked since Close (-1) or when the same title is
    /// clicked again. The -1 case keeps ClickTitle from calling GetChild(-1).
    /// </summary>
    private bool IsClickSame(int index)
    {
        bool flag = false;
        if (clickTitleName == -1)
        {
            flag = true;
        }
        else if (!(clickTitleName == index))
        {
            flag = false;
        }
        else 
        {
            flag = true;
        }

        return flag;
    }
    #region 多个下拉类容创建
    /// <summary>
    /// 创建多个选项子类
    /// </summary>
    /// <param name="name"></param>
    private void CreateContent(string name)
    {
        if (name.Equals("材质") || name.Equals("风格") || name.Equals("品牌") || name.Equals("价格区间"))
        {
            List<string> tempList = table[name] as List<string>;
            for (int i = 0; i < tempList.Count; i++)
            {
                CreateContentGame(tempList[i]);
            }
        }
        else
        {
            ExtraData tempData = table[name] as ExtraData;
            for (int i = 0; i < tempData.Values.Count; i++)
            {
                CreateContentGame(tempData.Values[i]);
            }
        }
    }
    /// <summary>
    /// 创建子类对象
    /// </summary>
    /// <param name="name"></param>
    private void CreateContentGame(string name)
    {
        // Each option's GameObject name is its text; ClickContent reads go.name as the chosen
        // value.
        GameObject content = GameObject.Instantiate(contentGame) as GameObject;
        content.name = name;
        content.transform.SetParent(contentParent, true);
        content.transform.localScale = Vector3.one;
        content.GetComponentInChildren<Text>().text = name;
        content.GetComponent<Button>().onClick.AddListener(delegate
        {
            ClickContent(content);
        });
    }

    public class ExtraData
    {
        public int ExtraConfID;
        public List<string> Values;
    }
    /// <summary>
    /// These hold the title and the option last clicked, and SetFilterData passes them on to
    /// ShowSingleProduct.
    /// </summary>
    private string clickNmae;
    private string selectName;

    /// <summary>
    /// 点击子类后的事件
    /// </summary>
    /// <param name="go"></param>
    private void ClickContent(GameObject go)
    {
        clickNmae = GetClickTitleName;
        selectName = go.name;
        switch (GetClickTitleName)
        {

            case "风格":
                SetFilterData(go.name.Equals("全部") ? null : go.name,
                    null, null, 0, 9999999, 0, null);
                break;
            case "品牌":
                SetFilterData(null, go.name.Equals("全部") ? null : go.name,
                    null, 0, 9999999, 0, null);
                break;
            case "材质":
                SetFilterData(null, null, go.name.Equals("全部") ? null : go.name,
                   0, 9999999, 0, null);
                break;
            case "价格区间":
                if (go.name.Equals("全部") || go.name.Equals("价格从高到低"))
                {
                    SetFilterData(null, null,
                           null,
                            0, 9999999, 0, null);
                }
                else if(go.name.Equals("价格从低到高"))
                {
                    SetFilterData(null, null,
                           null,
                        0, 9999999, 1, null);
                }
                else
                {
                    // A range such as "100-500" gives fromPrice 100 and toPrice 500.
                    string[] tempLayout = go.name.Split('-');
                    double frompr = double.Parse(tempLayout[0]);
                    double topr = double.Parse(tempLayout[1]);
                    SetFilterData(null, null,
                           null,
                         frompr, topr, 0, null);
                }
                break;
            default:
                if (go.name.Equals("全部"))
                {
                    SetFilterData(null, null,
                           null,
                         0, 9999999, 0, null);
                }
                else
                {
                    // A single ExtraValue is built from this field's ExtraConfID and the chosen
                    // value.
                    if (table.ContainsKey(GetClickTitleName))
                    {
                        ExtraData temp = table[GetClickTitleName] as ExtraData;
                        List<ExtraValue> list = new List<ExtraValue>();
                        ExtraValue t = new ExtraValue();
                        t.ExtraConfID = temp.ExtraConfID;
                        t.Values = new string[] { go.name };
                        list.Add(t);
                        SetFilterData(null, null,
                           null,
                         0, 9999999, 0, list);
                    }
                }
                break;

        }
    }

    /// <summary>
    /// 选择筛选之后返回的数据赋值
    /// </summary>
    /// <param name="style"></param>
    /// <param name="brand"></param>
    /// <param name="material"></param>
    /// <param name="fromPrice"></param>
    /// <param name="toprice"></param>
    /// <param name="priceOrder"></param>
    /// <param name="extraData"></param>
    private void SetFilterData(string style, string brand, string material, double fromPrice, double toprice, int priceOrder, List<ExtraValue> extraData)
    {
        // Close afterwards resets clickTitleName to -1 and hides the option list.
        UIManger.Instance.OpenPanel<ShowSingleProduct>().ShowFilterData(style, brand, material, fromPrice, toprice, priceOrder, extraData,clickNmae,selectName);

        Close();
    }
    #endregion

    /// <summary>
    /// Returns the index of the first child of titleParent whose name matches. A title that is not
    /// found also gives 0, the same as the first title.
    /// </summary>
    private int GetChildLayout(GameObject go)
    {
        int index = 0;
        for (int i = 0; i < titleParent.childCount; i++)
        {
            if (titleParent.GetChild(i).name.Equals(go.name))
            {
                index = i;
                break;
            }
        }
        return index;
    }
    /// <summary>
    /// Index of the last clicked title among titleParent's children. It is 0 until the first Close
    /// and -1 after each Close.
    /// </summary>
    private int clickTitleName;
    /// <summary>
    /// Because contentParent is placed after the clicked title, the title keeps index
    /// clickTitleName while its options are shown.
    /// </summary>
    private string GetClickTitleName
    {
        get { return titleParent.GetChild(clickTitleName).name; }
    }
    /// <summary>
    /// table is created here, so UpdateMetaItem cannot run before Init.
    /// </summary>
    public override void Init()
    {
        base.Init();

        contentParent.gameObject.SetActive(false);
        table = new Dictionary<string, object>();
    }
    /// <summary>
    /// 设置该筛选器针对类别
    /// </summary>
    /// <param name="categoryID">类别ID</param>
    public void InitCategoryID(int categoryID)
    {
        this.categoryID = categoryID;
    }
    /// <summary>
    /// Cached metadata is rebuilt directly. Without it, the server is asked and MetaCallBack's
    /// assignment to MetaDataItem triggers the rebuild.
    /// </summary>
    public override void Open()
    {
        base.Open();
        //筛选器数据被摧毁  重新请求 筛选器数据
        if (MetaDataItem == null)
        {
            PCController.pcController.personCategoryMeta(ZFTools.GetCustomerID(), null, MetaCallBack);
        }
        else
        {
            UpdateMetaItem(MetaDataItem);
        }

    }
    /// <summary>
    /// The error message is shown on failure, and data.Result is assigned in both cases.
    /// </summary>
    private void MetaCallBack(bool state, CategoryMetaReponseData data)
    {
        if (!state || !data.IsOperationSuccess)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 5);
        }
        MetaDataItem = data.Result;
    }
    public override void Close()
    {
        base.Close();
        clickTitleName = -1;
        contentParent.gameObject.SetActive(false);
    }
    private void OnDestroy()
    {
        categoryID = -1;
    }

    /// <summary>
    /// Titles are removed from the end backwards, and children named "temp" are kept.
    /// DestroyImmediate lowers childCount at once, so the titles created right after are not mixed
    /// with the old ones.
    /// </summary>
    private void DestroyParentChild()
    {
        if (titleParent.childCount > 0)
        {
            for (int i = titleParent.childCount - 1; i >= 0; i--)
            {
                if (!titleParent.GetChild(i).name.Equals("temp"))
                    GameObject.DestroyImmediate(titleParent.GetChild(i).gameObject);
            }
        }
    }
}

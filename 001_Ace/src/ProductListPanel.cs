/*
 * Runs a product search each time the panel opens or the search button is clicked. The server's
 * answer arrives in ShowProducts, which stores the products locally and fills a pool of rows
 * cloned from productPrefab; the pool grows but never shrinks. rows and productIDs share indices,
 * so a row's click handler finds its product ID by position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 产品库(左侧菜单): 打开或搜索时从服务器取得名称含搜索词的产品, 存入本地数据库, 每个一行(productPrefab 的复制, 名字在 Text 上,
/// 产品图在 Image 上); 点一行拿起它的图(DragImage), 拖到设计上放下; 关闭按钮关闭它。
/// </summary>
public class ProductListPanel : UIBase
{
    public Button closeBtn;
    public InputField searchInput;
    public Button searchBtn;
    public Button productPrefab;
    public Transform productParent;

    private List<Button> rows = new List<Button>();
    private List<string> productIDs = new List<string>();

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
        searchBtn.onClick.AddListener(Search);
    }

    public override void Open(string json)
    {
        base.Open(json);
        Search();
    }

    private void Search()
    {
        PCController.pcController.personGetProducts(searchInput.text, 1, 50, ShowProducts);
    }

    private void ShowProducts(bool state, GetProductDetailsResponseData data)
    {
        if (!data.IsOperationSuccess)
        {
            PCController.pcController.showAlertMessage(data.ErrorMessage, 3f);
            return;
        }
        PCDatabase.pcDatabase.insertProductByServiceResponseDatas(data.Result.Products);
        productIDs.Clear();
        // Only rows beyond the current pool size are created. Existing rows are reused, and
        // surplus ones are hidden in the next loop.
        for (int i = rows.Count; i < data.Result.Products.Count; i++)
        {
            Button row = Instantiate(productPrefab, productParent);
            row.name = i.ToString();
            // Copied because the for variable is shared by every iteration; capturing i directly
            // would give every handler the final count.
            int index = i;
            row.onClick.AddListener(() => TakeProduct(index));
            rows.Add(row);
        }
        for (int i = 0; i < rows.Count; i++)
        {
            rows[i].gameObject.SetActive(i < data.Result.Products.Count);
            if (i < data.Result.Products.Count)
            {
                ServiceResponseProductData product = data.Result.Products[i];
                // Added in row order so productIDs[i] belongs to rows[i]. The list is cleared
                // above, so a shorter result leaves no stale IDs.
                productIDs.Add(product.ID.ToString());
                rows[i].transform.Find("Text").GetComponent<Text>().text = product.Name;
                Image image = rows[i].transform.Find("Image").GetComponent<Image>();
                StartCoroutine(DownloadManage.downloadManage.WaitButtonImage(CSencesController.Instance.fnGetProducts(product.ID.ToString()),
                    texture => image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f))));
            }
        }
    }

    /// <summary>
    /// 拿起一行的产品: 它的图跟着鼠标, 拖到设计上放下
    /// </summary>
    private void TakeProduct(int index)
    {
        // Passes whatever sprite the row shows now, which may still be the prefab's or an earlier
        // result's until its download finishes.
        DragImage.Instance.ShowItem(int.Parse(productIDs[index]), rows[index].transform.Find("Image").GetComponent<Image>().sprite, true, true, null);
    }
}

using System.Collections.Generic;
using LitJson;
using UnityEngine.UI;

/// <summary>
/// 单品库: the products of the chosen filter. The filter button opens SingleItemFiltter over every
/// category, which hands the pick back through ShowFilterData; the client button picks the client the
/// products are chosen for.
/// </summary>
public class ShowSingleProduct : UIView
{
    public Button closeBtn;
    public Button filterBtn;
    public Button clientBtn;
    public Text filterText;
    public Text clientText;

    /// <summary>
    /// 当前筛选条件; priceOrder 0 价格从高到低 (默认), 1 价格从低到高
    /// </summary>
    public string style, brand, material;
    public double fromPrice, toPrice;
    public int priceOrder;
    public List<ExtraValue> extraData;

    public override void Init()
    {
        closeBtn.onClick.AddListener(() => { Close(); });
        filterBtn.onClick.AddListener(() =>
        {
            SingleItemFiltter filtter = UIManger.Instance.OpenPanel<SingleItemFiltter>();
            filtter.InitCategoryID(-1);
            filtter.Open();
        });
        clientBtn.onClick.AddListener(() =>
        {
            UIManger.Instance.OpenPanel<SingleSelectCustomerPanel>().OpenPanel(client =>
            {
                ZFTools.SetSingleItemClientJsonStr(JsonMapper.ToJson(client));
                clientText.text = client.Name;
            });
        });
    }

    public void ShowFilterData(string style, string brand, string material, double fromPrice, double toPrice, int priceOrder, List<ExtraValue> extraData, string tabName, string optionName)
    {
        this.style = style;
        this.brand = brand;
        this.material = material;
        this.fromPrice = fromPrice;
        this.toPrice = toPrice;
        this.priceOrder = priceOrder;
        this.extraData = extraData;
        filterText.text = tabName + ": " + optionName;
    }
}

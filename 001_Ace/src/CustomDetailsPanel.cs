using UnityEngine.UI;

/// <summary>
/// 客户详情, opened from a row of the customer list: the home panel hands the row's client over through
/// SetCusotmerDataDetailHandel. Its close button goes back to the list.
/// </summary>
public class CustomDetailsPanel : UIView
{
    public Button closeBtn;
    public Text nameText;
    public Text categoryText;
    public Text contactText;
    public Text phoneText;
    public Text weiXinText;
    public Text houseNameText;
    public Text addressText;
    public Text areaText;
    public Text typeText;
    public Text createdText;

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
            UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
        });
        transform.parent.GetComponentInChildren<PersonHomePanel>(true).SetCusotmerDataDetailHandel += ShowClient;
    }

    private void ShowClient(ClientsResponseData data)
    {
        nameText.text = data.Name;
        categoryText.text = data.Category;
        contactText.text = data.ContactName;
        phoneText.text = data.PhoneNumber;
        weiXinText.text = data.WeiXin;
        houseNameText.text = data.HouseName;
        addressText.text = data.HouseAddress;
        areaText.text = data.HouseAreaSquareMeter + "㎡";
        typeText.text = data.HouseType;
        createdText.text = data.CreatedOn;
    }
}

/*
 * Form for creating a customer: Init wires the buttons, records the scroll view's layout for the
 * expand toggle and fills the category dropdown. Create checks the title and area, builds a
 * ClientData and sends it with a callback. A successful reply closes the form and reopens the
 * customer selection panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class CreateDesignCustomerPanel : UIBase
{
    public Button closeBtn;
    public Button createBtn;

    public Button expandBtn;
    public InputField titleInput;
    public InputField contactName;
    public InputField telephoneInput;
    public InputField houseAddress;
    public Dropdown dropList;
    public InputField wxOrqqIput;
    public InputField buildInput;
    public InputField modelInput;
    public InputField areaIput;

    public GameObject scrollView;
    public GameObject hidePanel;
    Vector3 originalPos;
    Vector2 originalSize;

    //展开或收回
    bool _sizeState = false;
    /// <summary>
    /// Expanding sets the scroll view to height 678 at a fixed position and shows hidePanel;
    /// collapsing restores originalPos and originalSize, which Init captures, so Init must run
    /// before the first toggle.
    /// </summary>
    public bool SizeState
    {
        get
        {
            return _sizeState;
        }

        private set
        {
            // Skipping unchanged values avoids reapplying the layout and label text.
            if (_sizeState == value)
            {
                return;
            }
            if (value)
            {
                scrollView.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(originalSize.x, 678);
                scrollView.transform.localPosition = new Vector3(-10, -168, 0);
                BtnName.text = "收回-";
            }
            else
            {
                scrollView.transform.GetComponent<RectTransform>().sizeDelta = originalSize;
                scrollView.transform.localPosition = originalPos;
                BtnName.text = "更多+";
            }
            hidePanel.SetActive(value);
            _sizeState = value;
        }

    }

    Text btnName;
    /// <summary>
    /// Looked up once from expandBtn's children, then cached.
    /// </summary>
    public Text BtnName
    {
        get
        {
            if (btnName == null)
            {
                btnName = expandBtn.GetComponentInChildren<Text>();
            }
            return btnName;
        }
    }


    /// <summary>
    /// The chosen entry's text, not its index, becomes ClientData.Category.
    /// </summary>
    List<string> _categoryList = new List<string>() { "潜在客户", "意向客户", "重点客户", "签单客户", "VIP会员" };

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
            // Closing discards the entries and returns to the customer selection panel.
            UIBaseManger.GetWindow<SelectCutomerPanel>().Open(string.Empty);
        });

        createBtn.onClick.AddListener(ClickCallBack);

        expandBtn.onClick.AddListener(() =>
        {
            SizeState = !SizeState;

        });
        // Captured once here as the collapsed layout that SizeState restores.
        originalPos = scrollView.transform.localPosition;
        originalSize = scrollView.transform.GetComponent<RectTransform>().sizeDelta;
        hidePanel.SetActive(false);

        // Clearing first replaces any options set in the editor with exactly these five.
        dropList.ClearOptions();
        dropList.AddOptions(_categoryList);


    }

    void ClickCallBack()
    {
        // Only the title is required; every other field may be left empty.
        if (string.IsNullOrEmpty(titleInput.text))
        {
            PCController.pcController.showAlertMessage("请填写完用户信息", 3);
            return;
        }

        ClientData clientData = new ClientData();
        clientData.GUID = Guid.NewGuid().ToString().ToLower().Trim();   //新建的客户需要一个新的UUID.
        clientData.Name = titleInput.text;                 //标题
        clientData.Category = dropList.captionText.text;    //客户级别
        clientData.HouseName = buildInput.text;            //楼盘名称
        clientData.HouseAddress = houseAddress.text;       //楼盘地址
        // Empty area gives 0; any non-integer text such as "85.5" shows a message and
        // nothing is sent.
        int area = 0;
        if (!string.IsNullOrEmpty(areaIput.text) && !int.TryParse(areaIput.text, out area))
        {
            PCController.pcController.showAlertMessage("建筑面积请填写整数", 3);
            return;
        }
        clientData.HouseAreaSquareMeter = area;     //建筑面积
        clientData.HouseType = modelInput.text;            //户型
        clientData.WeiXin = wxOrqqIput.text;               //绑定QQ或者微信
        clientData.PhoneNumber = telephoneInput.text;      //绑定手机号
        clientData.ReminderTime = ZFTools.GetNowTime();    //提醒时间
        clientData.CreatedOn = ZFTools.GetNowTime();       //创建时间
        clientData.ContactName = contactName.text;



        // The panel stays open until CreateCallBack receives the reply.
        PCController.pcController.personCreateCustomer(ZFTools.GetCustomerID(), clientData, CreateCallBack);
    }

    /// <summary>
    /// Only data.IsOperationSuccess is checked; on failure the form keeps its entries and shows no
    /// message.
    /// </summary>
    void CreateCallBack(bool state, CreateCustomResponseData data)
    {
        if (data.IsOperationSuccess)
        {
            Close();
            UIBaseManger.GetWindow<SelectCutomerPanel>().Open(string.Empty);
        }
    }
}

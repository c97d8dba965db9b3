/*
 * Creates a client from the form, sends it through PCController.personCreateCustomer, and returns
 * to the customer list on success; leaving the panel also clears the form.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 新建客户, opened from the customer list. Only the name is required; a created client goes back to
/// the list, which then shows it.
/// </summary>
public class CreateCustomPanel : UIView
{
    public Button closeBtn;
    public Button createBtn;
    public InputField nameInput;
    public Dropdown categoryDrop;
    public InputField phoneInput;
    public InputField addressInput;
    public InputField typeInput;

    /// <summary>
    /// Fixed category choices; the one shown in the dropdown caption is saved as the client's
    /// Category.
    /// </summary>
    List<string> _categoryList = new List<string>() { "潜在客户", "意向客户", "重点客户", "签单客户", "VIP会员" };

    public override void Init()
    {
        closeBtn.onClick.AddListener(BackToList);
        createBtn.onClick.AddListener(ClickCallBack);
        categoryDrop.ClearOptions();
        categoryDrop.AddOptions(_categoryList);
    }

    void ClickCallBack()
    {
        // Only the name is required; other fields may be left empty.
        if (string.IsNullOrEmpty(nameInput.text))
        {
            PCController.pcController.showAlertMessage("请填写完用户信息", 3);
            return;
        }
        ClientData clientData = new ClientData();
        // A new lower-case GUID identifies the client.
        clientData.GUID = Guid.NewGuid().ToString().ToLower();
        clientData.Name = nameInput.text;
        clientData.Category = categoryDrop.captionText.text;
        clientData.PhoneNumber = phoneInput.text;
        clientData.HouseAddress = addressInput.text;
        clientData.HouseType = typeInput.text;
        clientData.ReminderTime = ZFTools.GetNowTime();
        // Both the reminder time and the creation time are set to the current time.
        clientData.CreatedOn = ZFTools.GetNowTime();
        PCController.pcController.personCreateCustomer(ZFTools.GetCustomerID(), clientData, CreateCallBack);
    }

    void CreateCallBack(bool state, CreateCustomResponseData data)
    {
        // The callback's state flag is not used; only IsOperationSuccess decides the outcome, and
        // on failure the form stays open with the server's message shown.
        if (data.IsOperationSuccess)
        {
            BackToList();
        }
        else
        {
            PCController.pcController.showAlertMessage(data.ErrorMessage, 3);
        }
    }

    void BackToList()
    {
        Close();
        UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
    }

    public override void Close()
    {
        base.Close();
        // Clears the text fields whether the client was created or cancelled; the dropdown keeps
        // its last choice.
        nameInput.text = phoneInput.text = addressInput.text = typeInput.text = string.Empty;
    }
}

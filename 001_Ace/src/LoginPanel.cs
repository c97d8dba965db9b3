/*
 * Logs in with a phone number and a verification code. Init finds the controls by path. Requesting
 * a code needs a valid number, starts a 60-second countdown that disables the button, and asks the
 * server to send the code. On success, LoginNewCallBack stores the customer ID and user JSON and
 * hands the result to PersonHomePanel. It then fires category and menu requests, whose callbacks
 * write into PCDatabase, and switches to the home panel without waiting for them. Close and failed
 * logins reset the inputs and the countdown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LoginPanel : UIView
{

    private Button closeBtn;
    public InputField phoneInput;
    private InputField checkInput;
    private Button veriCodeBtn;
    private Button loginBtn;
    private Text veriCodeTxt;
    public Text versionText;
    private bool coolState = false;
    /// <summary>
    /// Label restored on the code button when the countdown ends or the panel resets.
    /// </summary>
    private string oldText = "获取验证码";

    public override void Init()
    {
        // versionText is wired in the inspector, unlike most controls here, which Init finds by
        // path below.
        versionText.text="喜云  " + ZFTools.Verison;
        closeBtn = transform.Find("Top/CloseBtn").GetComponent<Button>();
        closeBtn.onClick.AddListener(delegate ()
        {
            Close();
            UIManger.Instance.OpenPanel<HomePanel>().Open();


        });

        phoneInput = transform.Find("Center/PhoneInput").GetComponent<InputField>();
        // Checks the number when editing ends, only to show a tip, and blocks nothing.
        phoneInput.onEndEdit.AddListener(OnCheckPhoneNumber);

        checkInput = transform.Find("Center/Check/CheckInput").GetComponent<InputField>();


        veriCodeBtn = transform.Find("Center/Check/VeriCodeBtn").GetComponent<Button>();
        veriCodeTxt = veriCodeBtn.GetComponentInChildren<Text>();
        veriCodeBtn.onClick.AddListener(delegate ()
        {
            if (!Validateion)
                return;

            //启动倒计时
            StartCoroutine(CoolDown(60, veriCodeTxt));
            veriCodeBtn.interactable = false;
            //发送验证码
            PCController.pcController.personDeviceSendVerifyCode(phoneInput.text,SendCodeType.YZAPP_DesignerLogin,AppIDType.YZAapp, VerifyNewCallBack);

        });

        loginBtn = transform.Find("Center/LoginBtn").GetComponent<Button>();
        loginBtn.onClick.AddListener(delegate ()
        {
            // Login does not run Validateion, so format errors come back through the server's
            // error message.
            PCController.pcController.personMultiDeviceAutoLogin(0,phoneInput.text,checkInput.text,AppIDType.YZAapp,null,LoginNewCallBack);
        });
    }

    /// <summary>
    /// A transport failure and a server rejection both show data.ErrorMessage.
    /// </summary>
    private void VerifyNewCallBack(bool state,DeviceSendPhoneVerifyCodeReposneData data)
    {
        if (!state || !data.IsOperationSuccess)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 5f);
        }
    }

    [Obsolete("废弃的个人版发送验证码回调")]
    private void VerifyCallBack(bool state, PersonVerifyCodeResponseData data)
    {
        if (!state || !data.IsOperationSuccess)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 5f);

        }
    }
   
    /// <summary>
    /// A transport failure also clears both inputs and the countdown through ResetInfo. A server
    /// rejection keeps the inputs so the user can retry.
    /// </summary>
    private void LoginNewCallBack(bool isSuccess,MutilDeviceLoginReponseData resultData)
    {
        if (isSuccess)
        {
            if (resultData.IsOperationSuccess)
            {
                ZFTools.SetCusotmerID(resultData.Result.ID);
                UIManger.Instance.OpenPanel<PersonHomePanel>().ReceivePersonInfo(resultData.Result);
                ZFTools.SetLoginD3UserDataJsonStr(LitJson.JsonMapper.ToJson(resultData.Result));
                // These requests are fired without waiting. Their callbacks fill PCDatabase after
                // the panel has already switched.
                PCController.pcController.personProductCategoryABCs(resultData.Result.ID,0,string.Empty,CategorySuccessCallBack);
                PCController.pcController.GetClientMenuData();
                PCController.pcController.personGetCategory(getCategoryConfigCallback);
                PCController.SetCurrentRangeType(resultData.Result);

                Close();
                UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
            }else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(resultData.ErrorMessage,5f);
            }
        }else{
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(resultData.ErrorMessage,5f);
            ResetInfo();
        }
    }

    [Obsolete("废弃的个人版登录回调")]
    private void LoginCallBack(bool isSuccess, PersonalLoginResponseData resultData)
    {
        if (isSuccess)
        {
            if (resultData.IsOperationSuccess)
            {
                ZFTools.SetCusotmerID(resultData.Result.ID);
                UIManger.Instance.OpenPanel<PersonHomePanel>().ReceivePersonInfo(resultData.Result);
                ZFTools.SetLoginD3UserDataJsonStr(LitJson.JsonMapper.ToJson(resultData.Result));
                PCController.pcController.personProductCategoryABCs(resultData.Result.ID,0,string.Empty,CategorySuccessCallBack);
                PCController.pcController.personGetCategory(getCategoryConfigCallback);
                PCController.SetCurrentRangeType(resultData.Result);

                Close();
                UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
            }else
            {
                PCController.pcController.showAlertMessage(resultData.ErrorMessage,3f);
            }
        }
        else{
            PCController.pcController.showAlertMessage(resultData.ErrorMessage,3f);
        }
    }

    /// <summary>
    /// Only a result equal to "Success" is stored. Any other result is dropped silently, and
    /// isSuceess is not checked.
    /// </summary>
    private void getCategoryConfigCallback(bool isSuceess,CategoryConfigResponseData data)
    {
        if(data.ActionResult.Result== "Success")
        {
            PCDatabase.pcDatabase.insertCategoryProperties(data.CategoryConfig);
        }
    }

    /// <summary>
    /// An empty list skips the insert. A failure shows the server's message.
    /// </summary>
    private void CategorySuccessCallBack(bool state, ProductCategoryABCsReposneData data)
    {
        if (data.IsOperationSuccess)
        {
            if(data.Result.Count>0)
            {
                PCDatabase.pcDatabase.insertProductCategoryByResponseDatas(data.Result);
            }
        }else{
            PCController.pcController.showAlertMessage(data.ErrorMessage,3f);
        }
    }

    #region 自定义方法
    /// <summary>
    /// Counts down from the given timer. With timer 60, it shows "60S", waits one second, and shows
    /// "59S", down to "1S". After the last wait it restores oldText and re-enables the button.
    /// </summary>
    IEnumerator CoolDown(int timer, Text text)
    {
        while (timer > 0)
        {
            text.text = string.Format("{0}S", timer.ToString());
            yield return new WaitForSeconds(1f);
            timer--;
            if (timer <= 0)
            {
                text.text = oldText;
                veriCodeBtn.interactable = true;
            }
        }
    }

    /// <summary>
    /// Input shorter than 2 characters is rejected before ZFTools checks the format.
    /// </summary>
    private bool Validateion
    {
        get
        {
            if (phoneInput.text.Length < 2)
            {
                return false;
            }
            return ZFTools.ValidateionPhone (phoneInput.text);
        }
    }

    private void OnCheckPhoneNumber(string value)
    {
        bool state = Validateion;
        if (!state)
        {
            var text = phoneInput.placeholder.GetComponent<Text>();
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("亲输入正确的手机号", 1.5f);
        }
    }
    #endregion
    public override void Close()
    {
        base.Close();
        ResetInfo();
    }

    /// <summary>
    /// StopAllCoroutines can halt the countdown midway, so the button is re-enabled here
    /// explicitly.
    /// </summary>
    private void ResetInfo()
    {
        phoneInput.text = string.Empty;
        checkInput.text = string.Empty;
        veriCodeTxt.text = oldText;
        StopAllCoroutines();
        veriCodeBtn.interactable = true;
    }

    public void OnPionterDownEvent()
    {
    }
}

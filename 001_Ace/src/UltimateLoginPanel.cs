/*
 * Runs a phone-number login. Init wires the end-of-edit check on the phone field, the code button
 * and the login button. Sending a code starts a 60-second countdown that keeps the button
 * disabled. A successful login stores the customer ID and user JSON, requests category data for
 * PCDatabase, closes this panel and opens PersonHomePanel. A failed login or any Close runs
 * ResetInfo, which empties the inputs and stops the countdown.
 */
using System.Collections;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 旗舰版登录,暂时移除该业务,以手机快捷登录方式取代
/// </summary>
public class UltimateLoginPanel : UIView
{
    /// <summary>
    /// 手机号码输入框
    /// </summary>
    public InputField phoneInput;

    /// <summary>
    /// 验证码输入框
    /// </summary>
    public InputField checkInput;

    /// <summary>
    /// 邀请码输入框
    /// </summary>
    public InputField inviteInput;

    /// <summary>
    /// 获取验证码按钮
    /// </summary>
    public Button veriCodeBtn;

    /// <summary>
    /// 登录按钮
    /// </summary>
    public Button loginBtn;

    /// <summary>
    /// 获取验证码文本
    /// </summary>
    public Text veriCodeTxt;

    /// <summary>
    /// 版本号
    /// </summary>
    public Text versionText;

    /// <summary>
    /// 冷却状态
    /// </summary>
    private bool coolState;

    /// <summary>
    /// 按钮原内容
    /// </summary>
    private string oldText = "获取验证码";

    /// <summary>
    /// Listeners are added here because UIManger calls Init once; calling it again would stack
    /// duplicate listeners.
    /// </summary>
    public override void Init()
    {
        phoneInput.onEndEdit.AddListener(OnCheckPhoneNumber);

        veriCodeBtn.onClick.AddListener(() =>
        {
            // An invalid number returns before the countdown starts, so the button stays usable.
            if (!Validateion) { return; }

            // The countdown and the disabled state begin before the request is sent, so a failed
            // send still locks the button for 60 seconds unless ResetInfo runs.
            StartCoroutine(CoolDown(60, veriCodeTxt));
            veriCodeBtn.interactable = false;

            PCController.pcController.personDeviceSendVerifyCode(phoneInput.text, SendCodeType.ZXB_SendPhoneCode, AppIDType.ZXB, VerifyNewCallBack);
        });
        loginBtn.onClick.AddListener(() =>
        {

            // Sends the phone, code and invite texts as typed, with 1 as the first argument; the
            // reply arrives in LoginNewCallBack.
            PCController.pcController.personMultiDeviceAutoLogin(1, phoneInput.text, checkInput.text, AppIDType.ZXB, inviteInput.text, LoginNewCallBack);
        });
        versionText.text = "喜云工厂版  " + ZFTools.Verison;
    }

    /// <summary>
    /// 打开
    /// </summary>
    public override void Open()
    {
        base.Open();
    }

    /// <summary>
    /// 手机快捷登录回调
    /// </summary>
    /// <param name="isSuccess"></param>
    /// <param name="resultData"></param>
    private void LoginNewCallBack(bool isSuccess, MutilDeviceLoginReponseData resultData)
    {
        // A transport or operation failure shows the error and wipes all three inputs through
        // ResetInfo.
        if (!isSuccess || !resultData.IsOperationSuccess)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(resultData.ErrorMessage, 5f);
            ResetInfo();
        }
        else
        {
            // The ID, user JSON and range type are stored before the category requests and before
            // PersonHomePanel receives the result.
            ZFTools.SetCusotmerID(resultData.Result.ID);
            ZFTools.SetLoginD3UserDataJsonStr(JsonMapper.ToJson(resultData.Result));
            PCController.SetCurrentRangeType(resultData.Result);
            bool temp = false;
            if (temp)
            {
                Close();
                UIManger.Instance.OpenPanel<PersonHomePanel>().ReceivePersonInfo(resultData.Result);
                UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
                UIManger.Instance.OpenPanel<PersonAlertPanel>().alertMessage("\r\n试用已经过期，请联系：\r\n\r\n 400-555-0100", string.Empty, string.Empty, null);
            }
            else
            {
                PCController.pcController.personProductCategoryABCs(resultData.Result.ID, 0, string.Empty, CategorySuccessCallBack);
                PCController.pcController.personGetCategory(getCategoryConfigCallback);
                PCController.pcController.GetClientMenuData();
                // Close runs ResetInfo, so the inputs are cleared and the countdown stops before
                // the home panel opens.
                Close();
                UIManger.Instance.OpenPanel<PersonHomePanel>().ReceivePersonInfo(resultData.Result);
                UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
            }

        }
    }

    /// <summary>
    /// 登录回调
    /// </summary>
    /// <param name="isSuccess"></param>
    /// <param name="resultData"></param>
    [System.Obsolete("废弃的旗舰版登录回调")]
    private void LoginCallBack(bool isSuccess, BindLicenseReponseReultData resultData)
    {
        // Same success path as LoginNewCallBack without the menu request; both failure kinds only
        // show the error and keep the inputs.
        if (isSuccess)
        {
            if (resultData.IsOperationSuccess)
            {
                ZFTools.SetCusotmerID(resultData.Result.ID);
                PCController.pcController.personProductCategoryABCs(resultData.Result.ID, 0, string.Empty, CategorySuccessCallBack);

                //直接下载全部的产品分类数据
                PCController.pcController.personGetCategory(getCategoryConfigCallback);

                ZFTools.SetLoginD3UserDataJsonStr(JsonMapper.ToJson(resultData.Result));
                //判断是否是餐饮包厢还是办公包厢--用于三维场景的加载
                PCController.SetCurrentRangeType(resultData.Result);
                Close();
                UIManger.Instance.OpenPanel<PersonHomePanel>().ReceivePersonInfo(resultData.Result);
                UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(resultData.ErrorMessage, 5f);
            }
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(resultData.ErrorMessage, 5f);
        }
    }

    /// <summary>
    /// 获取一些属性值
    /// </summary>
    /// <param name="isSuceess"></param>
    /// <param name="data"></param>
    private void getCategoryConfigCallback(bool isSuceess, CategoryConfigResponseData data)
    {
        // A null ActionResult is skipped here instead of being read.
        if (data.ActionResult!=null)
        {
            if (data.ActionResult.Result == "Success")
            {
                PCDatabase.pcDatabase.insertCategoryProperties(data.CategoryConfig);
            }
        }
    }

    /// <summary>
    /// 产品分类回调
    /// </summary>
    /// <param name="state"></param>
    /// <param name="data"></param>
    private void CategorySuccessCallBack(bool state, ProductCategoryABCsReposneData data)
    {
        if (data.IsOperationSuccess)
        {
            if (data.Result.Count > 0)
            {
                PCDatabase.pcDatabase.insertProductCategoryByResponseDatas(data.Result);
            }
        }
    }

    /// <summary>
    /// 发送验证码回调
    /// </summary>
    /// <param name="state"></param>
    /// <param name="data"></param>
    private void VerifyNewCallBack(bool state, DeviceSendPhoneVerifyCodeReposneData data)
    {
        // Only errors are shown; on success the countdown simply keeps running.
        if (!state || !data.IsOperationSuccess)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 5f);
        }
    }

    /// <summary>
    /// 发送验证码回调
    /// </summary>
    /// <param name="state"></param>
    /// <param name="data"></param>
    [System.Obsolete("废弃的旗舰版发送验证码回调")]
    private void VerifyCallBack(bool state, SendPhoneReponseResultData data)
    {
        if (!state || !data.IsOperationSuccess)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage,5f);
        }
    }

    /// <summary>
    /// 检查手机格式及文字
    /// </summary>
    /// <param name="value"></param>
    private void OnCheckPhoneNumber(string value)
    {
        // Runs when editing ends; an invalid number shows a 5-second tip but leaves the text in
        // the field.
        bool v = Validateion;

        if (!v)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("手机号码格式不对，请重新输入",5f);
        }
    }

    /// <summary>
    /// 效验表达式的内容
    /// </summary>
    private bool Validateion
    {
        get
        {
            // Fewer than two characters, including an empty field, fails before
            // ZFTools.ValidateionPhone sees the text.
            if (phoneInput.text.Length < 2)
            {
                return false;
            }
            return ZFTools.ValidateionPhone(phoneInput.text);
        }
    }

    /// <summary>
    /// 倒计时按钮
    /// </summary>
    /// <param name="timer"></param>
    /// <param name="text"></param>
    /// <returns></returns>
    IEnumerator CoolDown(int timer, Text text)
    {
        // With timer 60 the label shows 60S, waits one second and drops to 59, and so on. After
        // the wait at 1S the timer reaches 0, the label returns to oldText, the button is enabled
        // and the loop ends.
        while (timer > 0)
        {
            text.text = string.Format("{0}S", timer.ToString());
            yield return new WaitForSeconds(1);
            timer--;
            //按钮状态改变
            coolState = true;

            if (timer <= 0)
            {
                coolState = false;
                text.text = oldText;
                veriCodeBtn.interactable = true;
            }
        }
    }

    public override void Close()
    {
        base.Close();
        // Every close clears the form, so the panel always reopens with empty fields.
        ResetInfo();
    }

    private void ResetInfo()
    {
        phoneInput.text = string.Empty;
        checkInput.text = string.Empty;
        inviteInput.text = string.Empty;
        // Stopping the coroutines ends any running CoolDown midway, which is why the button and
        // label are restored by hand after it.
        this.StopAllCoroutines();
        veriCodeBtn.interactable = true;
        veriCodeTxt.text = oldText;
    }
}

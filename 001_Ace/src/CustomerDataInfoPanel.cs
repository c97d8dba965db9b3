/*
 * Shows the logged-in customer's profile and lets the user edit the nickname, company name and
 * company logo. Open clears any pending edits and requests the profile. CustomerInfoCallBack fills
 * the labels, starts downloads for the logo and head image, and keeps the record so the close
 * button can hand it back to PersonHomePanel. Toggling EditorState swaps the labels for input
 * fields. Leaving edit mode sends an update with any newly picked image path. UpdateCallBack
 * copies the sent names into the labels only when the server reports success, and Close stops
 * pending downloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Text;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CustomerDataInfoPanel:UIView
{
    public Button closeBtn;
    public Button editorBtn;
    public Button headBtn;
    public Button vipBtn;
    public Text userNameText;
    public Text invitText;
    public Text invitLabel;
    public Text shipOnText;
    public Text shipOnLabel;
    public Text idText;
    public Text nickText;
    public Text teleText;
    public Text licenseText;
    public Text cpyNameText;
    public Text cityLabel;
    public Text cityText;
    public RawImage headImage;
    public InputField nickInput;
    public InputField companyNameInput;

    public Button helpBtn;
    public GameObject helpPanel;

    public Text logoLabel;
    public Button logoBtn;
    public RawImage logoImage;


    public GameObject selectHeadPanel;
    public RawImage selectperosnRaw;
    public RawImage selectLogoRaw;
    public Button selectCloseBtn;
    public Button selcetBtn;
    public Button selectSureBtn;
    /// <summary>
    /// Captured in Init from the head image's initial texture and restored whenever a loaded
    /// profile has no head image URL.
    /// </summary>
    private  Texture2D headDefaulteTex;

    /// <summary>
    /// Local path of a newly picked image. An empty value means there is no new image to upload.
    /// Open resets both keys so picks from an earlier session are not resent.
    /// </summary>
    private string headImageKey=string.Empty;
    private string companyImagKey=string.Empty;

    /// <summary>
    /// Holds the values sent by the last update until UpdateCallBack confirms success, so the
    /// labels show only what the server accepted.
    /// </summary>
    private string nickName = string.Empty;
    private string companyName = string.Empty;

    /// <summary>
    /// Stays null until the first successful profile response.
    /// </summary>
    private GetCustomerInfoData dataInfo;

    private bool editorState = false;
    /// <summary>
    /// The setter acts only when the value actually changes, so setting the same value does
    /// nothing. The inputs are toggled before the flag is stored. Going from true to false submits
    /// the inputs through UpdateCustomerInfo.
    /// </summary>
    public bool EditorState
    {
        get{return editorState;}
        set
        {
            if(editorState!=value)
            {
                EditorText.fontSize = 16;
                EditorText.text= !value ? "编辑" : "保存";
                EditorGameOrButtonState(value);
                editorState=value;
                if (!editorState)
                {
                    UpdateCustomerInfo();
                }
            }
        }
    }


    public override void Init()
    {
        // Passes the last loaded profile back to the home panel before opening it, so that panel
        // shows the same data without another request.
        closeBtn.onClick.AddListener(delegate()
        {
            Close();
            UIManger.Instance.OpenPanel<PersonHomePanel>().ReceiveInfoData(dataInfo);
            UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
        });
        editorBtn.onClick.AddListener(delegate ()
        {
                EditorState = !EditorState;       
        });
        headBtn.onClick.AddListener(delegate ()
        {

        });
        // The payment panel gets a callback that reopens this panel, and Open then fetches the
        // profile again, which picks up a changed membership expiry.
        vipBtn.onClick.AddListener(delegate()
        {
            Close();
        PayOrderPanel.Instance.Open(delegate() {
                Open();
            });
        });
        helpBtn.onClick.AddListener(delegate()
        {
        helpPanel.SetActive(!helpPanel.activeSelf);
        });

        logoBtn.onClick.AddListener(delegate()
        {
            SelectPicturePanel.Instance.OpenDiaogBack(CompanyPictureBack);    
        });

        selectCloseBtn.onClick.AddListener(delegate()
        {
            selectHeadPanel.SetActive(false);            
        });
        selcetBtn.onClick.AddListener(delegate()
        {
        });
        selectSureBtn.onClick.AddListener(delegate()
        {
        });
        // The panel starts in view mode, so the inputs are hidden and the logo button stays
        // disabled until editing begins.
        selectHeadPanel.SetActive(false);
        helpPanel.SetActive(false);
        EditorGameOrButtonState(false);
        // The `as` cast gives null if the image's texture is not a Texture2D.
        headDefaulteTex = headImage.mainTexture as Texture2D;

    }

    #region 回调方法


    /// <summary>
    /// When flag is false, both the displayed logo and the pending upload key keep their previous
    /// values.
    /// </summary>
    private void CompanyPictureBack(Texture2D texture,string companyImagePath,bool flag)
    {
        if(flag)
        {
            logoImage.texture=texture;
            companyImagKey=companyImagePath;
        }
    }


    private void HeadPictureBack(Texture2D texture,string headImagePath,bool flag)
    {
        if(flag)
        {
            headImage.texture=texture;
            headImageKey=headImagePath;
        }
    }
    #endregion

    /// <summary>
    /// The fields are cleared before the request is sent, so a late update cannot pick up stale
    /// names or images.
    /// </summary>
    public override void Open()
    {
        base.Open();
        headImageKey = string.Empty;
        companyImagKey=string.Empty;
        nickName = string.Empty;
        companyName = string.Empty;
        PCController.pcController.personGetCustomerInfo(ZFTools.GetCustomerID(),CustomerInfoCallBack);
    }


    #region 网络请求回调
    /// <summary>
    /// Only the first record in Result is read. Success is judged solely by
    /// data.IsOperationSuccess.
    /// </summary>
    private void CustomerInfoCallBack(bool state,GetCustomerInfoReponseData data)
    {
        if(data.IsOperationSuccess)
        {
            if(data.Result!=null)
            {
                userNameText.text = "喜云_" + data.Result[0].CustomerID;
                invitText.text=data.Result[0].YZAppInvitationCode;
                if(data.Result[0].MemberShipExpiredOn!=null)
                {
                    string str = data.Result[0].MemberShipExpiredOn;
                    // Values longer than 8 characters lose their last 8. For example, a
                    // 19-character value keeps its first 11, while values of 8 characters or fewer
                    // are shown unchanged.
                    if(str.Length>8)
                    {
                        str=str.Substring(0,str.Length-8);
                    }
                    shipOnText.text=str;
                }
                idText.text=data.Result[0].CustomerID.ToString();
                nickText.text = data.Result[0].NickName;
                teleText.text = data.Result[0].MobilePhoneNumber;
                licenseText.text = data.Result[0].LicenseCode.ToString();
                cpyNameText.text = data.Result[0].CompanyName;
                cityText.text = data.Result[0].City;

                // Unity cannot start a coroutine on an inactive object, so the downloads are
                // attempted only while the panel is active.
                if(!string.IsNullOrEmpty(data.Result[0].PersonalCompanyLogoUrl)&&this.gameObject.activeSelf)
                {
                    StartCoroutine(GetTexture(data.Result[0].PersonalCompanyLogoUrl,logoImage));
                }
                // A missing head URL falls back to the default texture. A missing logo URL has no
                // fallback, so the earlier logo stays.
                if(!string.IsNullOrEmpty(data.Result[0].ImageUrl)&&this.gameObject.activeSelf)
                {
                    StartCoroutine(GetTexture(data.Result[0].ImageUrl,headImage));
                }else{
                    headImage.texture=headDefaulteTex;
                }
                dataInfo=data.Result[0];
            }
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage,5f);
        }

    }
    #endregion

    #region 自定义方法
    /// <summary>
    /// Shows the image's child "loadingMask" during the download and hides it only on success. On
    /// an error, the image keeps its texture and the mask stays visible.
    /// </summary>
    IEnumerator GetTexture(string url,RawImage iamge)
    {
        Transform trans = iamge.transform.Find("loadingMask");
        if(trans!=null&&!trans.gameObject.activeSelf)
        {
            trans.gameObject.SetActive(true);
        }
        WWW www = new WWW(url);
        yield return www;
        if(string.IsNullOrEmpty(www.error)&&www.isDone)
        {
            Transform trans1= iamge.transform.Find("loadingMask");
            if(trans1!=null&&trans1.gameObject.activeSelf)
            {
                trans1.gameObject.SetActive(false);
            }
            iamge.texture=www.texture;            
        }
    }

    private void ShowSelectPanel(bool sate)
    {
        selectHeadPanel.SetActive(true);
        selectperosnRaw.gameObject.SetActive(sate);
        selectLogoRaw.gameObject.SetActive(!sate);
    }

    /// <summary>
    /// True shows the inputs prefilled from the labels. False shows the labels again. The inputs
    /// keep their text, which lets UpdateCustomerInfo read them after the switch back.
    /// </summary>
    private void EditorGameOrButtonState(bool state)
    {
        nickInput.gameObject.SetActive(state);
        nickText.gameObject.SetActive(!state);
        companyNameInput.gameObject.SetActive(state);
        cpyNameText.gameObject.SetActive(!state);
        logoBtn.interactable=state;
        if(state)
        {
            nickInput.text=nickText.text;
            companyNameInput.text=cpyNameText.text;
        }
    }
    /// <summary>
    /// Looked up on every access from the edit button's child Text.
    /// </summary>
    private Text EditorText
    {
        get { return editorBtn.GetComponentInChildren<Text>(); }
    }

    /// <summary>
    /// The list carries the full local paths of new images for upload, while the request carries
    /// only file names without extension. For example, "pics/logo.png" becomes "logo". Images that
    /// were not re-picked are left out of both.
    /// </summary>
    private void UpdateCustomerInfo()
    {
        UpdateCustomerInfoRequestData requestData = new UpdateCustomerInfoRequestData();
        requestData.CustomerID=ZFTools.GetCustomerID();
        requestData.Nickname=nickInput.text;
        requestData.PersonalCompanyName=companyNameInput.text;
        nickName=nickInput.text;
        companyName=companyNameInput.text;
        List<string> list= new List<string>();
        if(!string.IsNullOrEmpty(headImageKey))
        {
            list.Add(headImageKey);
            requestData.PersonalHeadImageKey=Path.GetFileNameWithoutExtension(headImageKey);
        }
        if(!string.IsNullOrEmpty(companyImagKey))
        {
            list.Add(companyImagKey);
            requestData.PersonalCompanyLogoKey=Path.GetFileNameWithoutExtension(companyImagKey);
        }
        PCController.pcController.personUpdateCustomerInfo(requestData,list,UpdateCallBack);
    }

    /// <summary>
    /// On failure the labels keep their old text, and the server's message is appended to the tip.
    /// </summary>
    private void UpdateCallBack(bool state,defaultData data)
    {
        if(data.IsOperationSuccess)
        {
            nickText.text=nickName;
            cpyNameText.text=companyName;
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("更新成功",5f);
        }else{
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("更新失败:"+ data.ErrorMessage, 5f);
        }
    }
    #endregion
    /// <summary>
    /// Stopping coroutines keeps a finished download from writing a texture into a closed panel.
    /// </summary>
    public override void Close()
    {
        base.Close();
        StopAllCoroutines();
    }

    [Obsolete("使用了共同的方法在selectpanle中")]
    private string OpenDialog()
    {
        string tempPicPath = string.Empty;
        System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
        dlg.Title = "请选择图标";
        dlg.InitialDirectory = "c:\\";
        dlg.Filter = "选择图片(JPG;PNG)|*.jpg;*.png";
        if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        {
            FileStream fs = new FileStream(dlg.FileName, FileMode.Open);
            byte[] bytes = new byte[fs.Length];
            fs.Read(bytes, 0, bytes.Length);

            var textrue = new Texture2D(2, 2);
            bool loadFlag = textrue.LoadImage(bytes);
            textrue.Apply();
            var pngData = textrue.EncodeToPNG();

            tempPicPath = Encoding.UTF8.GetString(bytes);
            fs.Close();
        }
        return tempPicPath;
    }
}

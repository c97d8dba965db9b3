/*
 * Shows a popup for one 3D item whose JsonValue is an underscore-joined pair: the first part
 * becomes the label and the integer id, and the second fills the height field. Open registers the
 * popup, asks ZFTools for the favourite state and sets the star sprite from the answer. The
 * favourite button flips FavrioutState, which forwards the new value to ZFTools. Confirm and
 * delete both pass one string to fnChangeTiJiaoXianAndDingXian and then close: confirm sends the
 * typed height and delete sends the word Delete.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 点击提墙线3D
/// </summary>
public class HouseClickTiJiaoXian3DPanel : UIBase
{
    public Button closeBtn;
    public Text text;
    public Button sureBtn;
    public InputField heightInput;
    public Button delBtn;
    public Button favroiteBtn;

    int id;
    public Sprite unFavrioutSprite;
    public Sprite favrioutSprite;
    Image favSprtie;

    bool favrioutSate;

    #region 属性

    /// <summary>
    /// ！====（把逻辑封装到属性里）
    /// </summary>
    public Image ChangeFavrioutSprite
    {
        // Looks up the Image on favroiteBtn once and caches it; returns null while no button is
        // assigned.
        get
        {
            if (favroiteBtn == null)
            {
                return null;
            }
            if (favSprtie == null)
            {
                favSprtie = favroiteBtn.GetComponent<Image>();
            }
            return favSprtie;
        }
    }

    /// <summary>
    /// 改变状态
    /// </summary>
    public bool FavrioutState
    {
        get
        {
            return favrioutSate;
        }
        private set
        {
            // Setting the same value is ignored, so no request goes out. The field changes as soon
            // as the request starts, but the sprite changes only when the callback reports
            // success.
            if (value == favrioutSate)
                return;
            ZFTools.SetFavrioutState(id, value, (n) =>
            {
                if (n)
                {
                    ChangeFavrioutSprite.sprite = value ? favrioutSprite : unFavrioutSprite;
                }
                else
                {
                    return;
                }
            });
            favrioutSate = value;
        }
    }

    #endregion

    #region 函数事件

    public override void Init()
    {
        closeBtn.onClick.AddListener(() => { Close(); });
        delBtn.onClick.AddListener(() => { CombineMethod("Delete"); Close(); });
        sureBtn.onClick.AddListener(() =>
        {
            // Nothing is sent and the popup stays open unless ZFTools.JudgeInput accepts the
            // height against the bounds 0 and 9999999.
            if (!ZFTools.JudgeInput(heightInput, 0, 9999999))
                return;
            CombineMethod(heightInput.text); Close();
        });

        favroiteBtn.onClick.AddListener(() => { FavrioutState = !FavrioutState; });
    } 

    public override void Open(string str)
    {
        base.Open(str);
        Initialized();
        ZFTools.GetProductFavrioutState(id.ToString(), (n) =>
        {
            bool b = false;
            switch (n)
            {
                // Reply 0 shows the favourite sprite and 1 the plain one; 2 leaves sprite and
                // field untouched, and any other value falls through as not favourite.
                case 0:
                    b = true;
                    break;
                case 1:
                    b = false;
                    break;
                case 2:
                    return;
            }
            ChangeFavrioutSprite.sprite = b ? favrioutSprite : unFavrioutSprite;
            
            favrioutSate = b;
        });
    }

    void Initialized()
    {
        IsPopup = true;
        UIBaseManger.AddPop(this);
        // For JsonValue "12_300", the label and id become 12 and the height field shows 300; a
        // value without an underscore fails at strs[1].
        string[] strs = JsonValue.Split('_');
        text.text = strs[0];
        id = int.Parse(strs[0]);
        heightInput.text = strs[1];
    }

    void CombineMethod(string method)
    {
        CUserInterface.userInterface.fnChangeTiJiaoXianAndDingXian(method);
    }

    #endregion
}

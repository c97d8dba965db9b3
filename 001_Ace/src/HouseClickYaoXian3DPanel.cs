/*
 * Edits one 3D item described by a ChangeType held as JSON in JsonValue. Initialized shows its
 * productID, width and margin, and Open sets the favourite sprite from ZFTools. Confirm checks
 * both inputs and writes width, margin and the toggle into a fresh ChangeType, which it sends as
 * modifyYaoXian; delete sends deleteYaoXian. Every request goes through CombineMethod, which
 * stamps methodType, serializes the object to JSON and passes it to fnModifyProduce3D.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 点击腰线3D
/// </summary>
public class HouseClickYaoXian3DPanel : UIBase
{
    public Button closeBtn;
    public Text text;
    public Button sureBtn;
    public InputField widthInput;
    public InputField disLandInput;
    public Toggle toggle;
    public Button delBtn;
    public Button favroiteBtn;

    int isFull;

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
            // Setting the same value is ignored. The field updates at once, while the sprite
            // follows only a successful callback.
            if (value == favrioutSate)
                return;
            // Open passes productID as a string, but this call needs it parsed as an int, so a
            // non-numeric productID throws here.
            ZFTools.SetFavrioutState(int.Parse(CType.paramsAry.productID), value, (n) =>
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

    public override void Init()
    {
        closeBtn.onClick.AddListener(() => { Close(); });
        delBtn.onClick.AddListener(() => { CombineMethod("deleteYaoXian", CType); Close(); });
        sureBtn.onClick.AddListener(() =>
        {
            // Width must pass the 20 to 100 check and distance the 0 to RoomHeight check; if
            // either fails, nothing is sent and the popup stays open.
            if (!ZFTools.JudgeInput(widthInput, 20, 100) || !ZFTools.JudgeInput(disLandInput, 0, CType.paramsAry.RoomHeight))
                return;
            // ctype is a freshly deserialized copy, so the edits below leave JsonValue unchanged.
            ChangeType ctype = CType;
            ctype.paramsAry.width = double.Parse(widthInput.text);
            ctype.paramsAry.margin = double.Parse(disLandInput.text);
            // The toggle is stored as 1 when on and 0 when off.
            ctype.paramsAry.isUseAllRoom = toggle.isOn ? 1 : 0;
            CombineMethod("modifyYaoXian", ctype);
            Close();
        });
        favroiteBtn.onClick.AddListener(() => { FavrioutState = !FavrioutState; });
    }

    public override void Open(string str)
    {
        base.Open(str);
        Initialized();

        ZFTools.GetProductFavrioutState(CType.paramsAry.productID, (n) =>
        {
            bool b = false;
            switch (n)
            {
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
        text.text = CType.paramsAry.productID;
        // F0 rounds for display, so a width of 35.6 shows as 36.
        widthInput.text = CType.paramsAry.width.ToString("F0");
        disLandInput.text = CType.paramsAry.margin.ToString("F0");
    }

    void CombineMethod(string method, ChangeType ctype)
    {
        ctype.methodType = method;
        string json = JsonMapper.ToJson(ctype);
        CUserInterface.userInterface.fnModifyProduce3D(json);
    }

    ChangeType CType
    {
        // Deserializes JsonValue on every access, so each read returns a new object.
        get
        {
            return JsonMapper.ToObject<ChangeType>(JsonValue);
        }
    }
}

/*
 * A selectable option button that shows a title and turns a mask child on or off to mark
 * selection. The child Image and Text objects are looked up on first use. A click passes this
 * GameObject to CallBack, so the owner can update which option is selected.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PriceOptionButtonNode : MonoBehaviour
{
    public Action<GameObject> CallBack;

    private Button button;
    private GameObject mask;
    private Text contextText;
    private bool selectState;

    private Image contentImage;

    public ServiceResponseProductPriceOptionDetailData priceOptionDetailData { get; set; }

    GameObject Mask
    {
        get
        {
            if (mask == null)
            {
                mask = transform.Find("Image").gameObject;
            }
            return mask;
        }
    }

    Text ContentText
    {
        get
        {
            if (contextText == null)
            {
                contextText = transform.Find("Text").GetComponent<Text>();
            }
            return contextText;
        }
    }

    /// <summary>
    /// Setting this shows the mask when true and hides it when false, keeping the mask in step with
    /// the stored state.
    /// </summary>
    public bool SelectState
    {
        get { return selectState; }
        set
        {
            Mask.SetActive(value);
            selectState = value;
        }
    }

    public Image ContentImage
    {
        get
        {
            if (contentImage == null)
            {
                contentImage = transform.GetComponent<Image>();
            }
            return contentImage;
        }
    }

    public string ContextTitle
    {
        get { return ContentText.text; }
        set
        {
            ContentText.text = value;
        }
    }

	/// <summary>
	/// The click listener is added in Start, so clicks before Start runs are not forwarded.
	/// </summary>
	void Start () {
        button = GetComponent<Button>();
        button.onClick.AddListener(() => {
            if (CallBack != null)
            {
                CallBack(this.gameObject);
            }
        });
	}
}

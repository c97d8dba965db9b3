/*
 * A single shared floating item image that follows the mouse and forwards drag events to
 * CUserInterface as underscore-separated strings. ShowItem sets the item id, an optional guid, the
 * sprite and whether the item is available (canShow). Update makes the image follow the mouse
 * while beginDrag is set and End(true) has not been called. Only an available item reports drag
 * start, move and end, choosing the 2D or 3D call by ShareMethods.is3D; an unavailable one shows a
 * buy button instead. Hide clears both flags and deactivates the image.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class DragImage : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    int m_Id;

    string guid;

    public Action<int> OnDragEnd;

    CanvasGroup group;

    public static DragImage Instance;
    public Button buyBtn;

    bool beginDrag;
    bool endDrag;
    /// <summary>
    /// 是否显示或隐藏buyBtn
    /// </summary>
    bool canShow;

    Image image;

    /// <summary>
    /// True while the image is shown.
    /// </summary>
    public bool IsClcikHide
    {
        get
        {
            return this.gameObject.activeSelf;
        }
    }

    /// <summary>
    /// Each new instance replaces the static reference, so the last one to wake is the one used.
    /// </summary>
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        this.gameObject.SetActive(false);
        image = transform.GetComponent<Image>();
        group = transform.GetComponent<CanvasGroup>();

        buyBtn.onClick.AddListener(() =>
        {
            ZFTools.HideMarkLine();
            PayOrderPanel.Instance.Open(() => { });
            Hide();
        });
    }


    /// <summary>
    /// 显示当前锁图片，并是否可以拖拽
    /// </summary>
    /// <param name="id"></param>
    /// <param name="sprite"></param>
    /// <param name="state">是否可以拖拽</param>
    public void ShowItem(int id, Sprite sprite, bool state, bool buyBtnState, string guid)
    {
        m_Id = id;
        this.guid = guid;
        this.gameObject.SetActive(true);
        image.sprite = sprite;
        transform.SetAsLastSibling();
        beginDrag = state;

        canShow = buyBtnState;
        // Unavailable items are tinted grey (143/255 on each colour channel) and show the buy
        // button; available items stay white with the button hidden.
        transform.GetComponent<Image>().color = canShow == true ? new Color(1, 1, 1, 1) : new Color(143f / 255f, 143f / 255f, 143f / 255f, 1);
        buyBtn.gameObject.SetActive(!buyBtnState);

        endDrag = false;
    }

    public void End(bool flag)
    {
        endDrag = flag;
    }

    void Update()
    {
        if (beginDrag && !endDrag)
        {
            transform.position = Input.mousePosition;
        }
    }

    #region IBeginDragHandler implementation

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (ShareMethods.is3D)
        {
            GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
        }

        transform.SetAsLastSibling();
        // Stops the image from catching raycasts during the drag, so eventData.pointerEnter
        // reports what lies beneath it.
        group.blocksRaycasts = false;
        if (canShow)
        {
            if (!ShareMethods.is3D)
            {
                // Sends the guid when it is set, and otherwise the numeric id as a string.
                CUserInterface.userInterface.fnDragProduce2DStart(!string.IsNullOrEmpty(guid) ? guid : m_Id.ToString());
            }
            else
            {
                CUserInterface.userInterface.fnDragProduce3DStart(!string.IsNullOrEmpty(guid) ? guid : m_Id.ToString());
            }
        }

    }

    #endregion

    #region IDragHandler implementation

    public void OnDrag(PointerEventData eventData)
    {
        transform.position = Input.mousePosition;
        // pos is "id_x_y", pos_3d is "x_y" and pos_3d2 is "guid_x_y"; for example, id 7 at (120,
        // 45) gives "7_120_45".
        var pos = string.Format("{0}_{1}_{2}", m_Id, Input.mousePosition.x, Input.mousePosition.y);
        var pos_3d = string.Format("{0}_{1}", Input.mousePosition.x, Input.mousePosition.y);
        var pos_3d2 = string.Format("{0}_{1}_{2}", guid, Input.mousePosition.x, Input.mousePosition.y);

        if (canShow)
        {
            if (!ShareMethods.is3D)
            {
                CUserInterface.userInterface.fnMoveingProduce2D(!string.IsNullOrEmpty(guid) ? pos_3d2 : pos);
            }
            else
            {
                CUserInterface.userInterface.fnMoveingProduce3D(pos_3d);
            }
        }
    }

    #endregion

    #region IEndDragHandler implementation

    public void OnEndDrag(PointerEventData eventData)
    {
        var pos = string.Format("{0}_{1}_{2}", m_Id, Input.mousePosition.x, Input.mousePosition.y);
        var pos_3d = string.Format("{0}_{1}_{2}", guid, Input.mousePosition.x, Input.mousePosition.y);
        if (canShow)
        {
            
            if (!ShareMethods.is3D)
            {
                CUserInterface.userInterface.fnDragProduce2DEnd(!string.IsNullOrEmpty(guid) ? pos_3d : pos);
            }
            else
            {
                CUserInterface.userInterface.fnDragProduce3DEnd(!string.IsNullOrEmpty(guid) ? pos_3d : pos);
            }

            // The image is hidden after a drop over some UI object, or whenever m_SpriteState is
            // false; OnDragEnd fires only for items without a guid.
            if (eventData.pointerEnter != null || UnityToPC.unityToPC.m_SpriteState == false)
            {
                if (OnDragEnd != null && string.IsNullOrEmpty(guid))
                {
                    OnDragEnd.Invoke(m_Id);
                }
                Hide();
            }
        }
        else
        {
            // For an unavailable item, the image is hidden only when the drop lands where the
            // raycast finds more than one UI hit.
            if (eventData.pointerEnter != null)
            {
                List<RaycastResult> raycastRestults = new List<RaycastResult>();
                EventSystem.current.RaycastAll(eventData, raycastRestults);
                if (raycastRestults.Count > 1)
                {
                    Hide();
                }
            }
        }

        // Restored on every path, so the image is clickable again if it stays shown.
        group.blocksRaycasts = true;

        if (ShareMethods.is3D)
        {
            GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
        }
    }

    #endregion


    public void Hide()
    {
        beginDrag = false;
        endDrag = false;
        this.gameObject.SetActive(false);
        if (ShareMethods.shareMethods != null)
            ShareMethods.shareMethods.isPauseUnity = false;
    }
}

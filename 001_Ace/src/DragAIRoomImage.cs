/*
 * Lets the user drag an item out as a floating icon and, when it is dropped over empty space,
 * requests product details for the AI room data identified by guid. OnBeginDrag creates one icon
 * per pointer under the nearest parent Canvas. OnDrag moves that icon and reports the mouse
 * position as an "x_y" string. OnEndDrag removes the icon, opens the cancel panel and requests the
 * details; ProductCallBack then stores the products and reports the drop. In 3D mode, camera
 * orbiting is turned off for the length of the drag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DragAIRoomImage : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public string guid;

    /// <summary>
    /// Keyed by pointerId, so each touch can drag its own icon.
    /// </summary>
    private Dictionary<int, GameObject> m_DraggingIcons = new Dictionary<int, GameObject>();
    private Dictionary<int, RectTransform> m_DraggingPlanes = new Dictionary<int, RectTransform>();

    public bool dragOnSurfaces = true;

    #region IBeginDragHandler implementation

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (ShareMethods.is3D)
        {
            GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
        }

        var canvas = FindInParents<Canvas>(gameObject);
        if (canvas == null)
        {
            return;
        }

        // We have clicked something that can be dragged.
        // What we want to do is create an icon for this.


        m_DraggingIcons[eventData.pointerId] = new GameObject("icon");
        m_DraggingIcons[eventData.pointerId].transform.SetParent(canvas.transform, false);
        m_DraggingIcons[eventData.pointerId].transform.SetAsLastSibling();

        var image = m_DraggingIcons[eventData.pointerId].AddComponent<Image>();

        // Needs a child named Image; the icon copies that child's sprite at a fixed 100x100 size.
        image.sprite = transform.Find("Image").GetComponent<Image>().sprite;
        var group = m_DraggingIcons[eventData.pointerId].AddComponent<CanvasGroup>();
        image.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);

        group.blocksRaycasts = true;

        // With dragOnSurfaces set, the icon follows whichever rect the pointer is over, which
        // SetDraggedPosition updates; otherwise it is placed on the canvas plane.
        if (dragOnSurfaces)
		 m_DraggingPlanes[eventData.pointerId] = transform as RectTransform;
        else
            m_DraggingPlanes[eventData.pointerId] = canvas.transform as RectTransform;

        SetDraggedPosition(eventData);
    }

    #endregion

    #region IDragHandler implementation

    public void OnDrag(PointerEventData eventData)
    {

        if (m_DraggingIcons[eventData.pointerId] != null)
        {
            SetDraggedPosition(eventData);
        }

		var pos = string.Format("{0}_{1}", Input.mousePosition.x, Input.mousePosition.y);
		CUserInterface.userInterface.fnAIRoomDragUpDate (pos);
    }

    #endregion

    #region IEndDragHandler implementation

    public void OnEndDrag(PointerEventData eventData)
    {

        if (m_DraggingIcons[eventData.pointerId] != null)
        {
            Destroy(m_DraggingIcons[eventData.pointerId]);
        }

        if (ShareMethods.is3D)
        {
            GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
        }

        // Now check if we let go of this on another canvaseventData. If so we can remove it.
        if (eventData.pointerEnter != null)
        {
            List<RaycastResult> raycastRestults = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, raycastRestults);
            if (raycastRestults.Count > 1)
            {
                return;
            }
        }
        AiRoomCancelPanel.Instance.Open();
		m_DraggingIcons[eventData.pointerId] = null;

        if (!string.IsNullOrEmpty(guid))
        {
            MyDBAIRoomData aiRoomData = CSencesController.Instance.fnGetAIRoomData(guid);
            // ProductIDs is a comma-separated list, and empty entries are removed; "a,,b," gives
            // two IDs, and ",," gives none.
            string[] productIds = aiRoomData.ProductIDs.Split(',');
            List<string> productIdList = new List<string>();
            productIdList.AddRange(productIds);

            productIdList.RemoveAll((item) => { return string.IsNullOrEmpty(item); });

            if (productIdList.Count > 0)
            {
                PCController.pcController.GetProductDetailController(productIdList, ProductCallBack);
            }
            else
            {
                // When there are no usable IDs, a toast is shown and the cancel panel that was
                // just opened is closed.
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("当前智能房间不可用", 0);
                AiRoomCancelPanel.Instance.Close();
            }
        }
    }

    /// <summary>
    /// On success with records, the products are saved locally and, if the save works, the drop is
    /// reported with guid. Success with zero records, or a failed save, does nothing further. On
    /// failure, the error text is shown and the cancel panel is closed.
    /// </summary>
    void ProductCallBack(bool state, GetProductDetailsResponseData data)
    {
        if (state && data.IsOperationSuccess)
        {
            if (data.Result.RecordCount > 0)
            {
                //保存本地
                bool result = PCDatabase.pcDatabase.insertProductByServiceResponseDatas(data.Result.Products);
                if (result)
                {
                    CUserInterface.userInterface.fnAIRoomDragEnd(guid);
                }
            }
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage, 0);
            AiRoomCancelPanel.Instance.Close();
        }
    }

    #endregion

    private void SetDraggedPosition(PointerEventData eventData)
    {
        // When dragging on surfaces, the reference plane switches to the rect now under the
        // pointer, so the icon takes that rect's rotation.
        if (dragOnSurfaces && eventData.pointerEnter != null && eventData.pointerEnter.transform as RectTransform != null)
            m_DraggingPlanes[eventData.pointerId] = eventData.pointerEnter.transform as RectTransform;

        var rt = m_DraggingIcons[eventData.pointerId].GetComponent<RectTransform>();
        Vector3 globalMousePos;
        // Projects the screen point onto the plane; if the projection fails, the icon stays where
        // it was.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(m_DraggingPlanes[eventData.pointerId], eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            rt.position = globalMousePos;
            rt.rotation = m_DraggingPlanes[eventData.pointerId].rotation;
        }
    }

    /// <summary>
    /// Checks go itself and then each parent upward, returning the first T found, or null.
    /// </summary>
    static public T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        var comp = go.GetComponent<T>();

        if (comp != null)
            return comp;

        var t = go.transform.parent;
        while (t != null && comp == null)
        {
            comp = t.gameObject.GetComponent<T>();
            t = t.parent;
        }
        return comp;
    }
}

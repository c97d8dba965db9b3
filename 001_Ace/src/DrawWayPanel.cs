/*
 * Lets the user pick how to design a house: free drawing sends ProvideVersion 1 and auto sends 2
 * to uiSelectDesignHouseLayoutInfo. Close also resets PCController flags and tells iOS to go back.
 * The panel is a plain MonoBehaviour that shows and hides itself. Initialize must run first,
 * because the JsonValue setter uses the cached background rect.
 */
using System;
using UnityEngine;
using LitJson;
using UnityEngine.UI;

public class DrawWayPanel : MonoBehaviour,UIInterface
{
    private RectTransform bgRect;
    public Button closeBtn;
    public Button autoBtn;
    public Button freeBtn;
    public Button searchBtn;//查询
    private Vector2 originSize = Vector2.zero;
    public static bool ShowState = false;
    private string jsonValue;

    public string JsonValue
    {
        get { return jsonValue; }
        set
        {
            // Lowercased first; any value other than "true" or "false" makes Boolean.Parse throw.
            bool state = Boolean.Parse(value.ToLower());
            jsonValue = value;

            // Windows and other devices use opposite rules: on Windows true widens the background
            // to 755, elsewhere false does.
            if (ShareMethods.curDeviceType == MyDeviceType.Windows)
            {
                bgRect.sizeDelta = !state ? originSize : new Vector2(755, originSize.y);
            }
            else
            {
                bgRect.sizeDelta = state ? originSize : new Vector2(755, originSize.y);
            }
            if (ShareMethods.curDeviceType == MyDeviceType.Windows)
                autoBtn.gameObject.SetActive(false);
            bgRect.transform.localPosition = Vector2.zero;
            // The search button is shown only when the state is true, and ShowState keeps that
            // state in a static field.
            searchBtn.gameObject.SetActive(state);
            ShowState = state;

        }
    }

    public void Open()
    {
        gameObject.SetActive(true);
    }

    public bool State
    {
        get { return gameObject.activeSelf; }
    }

    public void Initialize()
    {
        // The rect and its original size must be cached before setting JsonValue.
        bgRect = transform.Find("bg").GetComponent<RectTransform>();
        originSize = bgRect.sizeDelta;
        JsonValue = "true";
        closeBtn.onClick.AddListener(() =>
        {
            Close();
            PCController.isNewBuildBtnClick = false;
            PCController.isDesignBtnClick = false;
            PCController.saveStatus = 0;
            PCController.backExitDesign = true;
            CUserInterface.fnBackToIosView();//通知ios返回上一层ui
        });
        autoBtn.onClick.AddListener(() =>
        {
            DesignInfoData(2);
        });
        freeBtn.onClick.AddListener(() =>
        {
            DesignInfoData(1);
        });
        searchBtn.onClick.AddListener(() =>
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("该功能即将开放,敬请期待!", 0);
        });

        // Starts hidden until Open is called.
        gameObject.SetActive(false);

    }

    //1手绘-2快速设计
    private void DesignInfoData(int index)
    {
        // -1 and a null scan URL mean no mobile draw type or scan file is passed along.
        DesignHouseLayoutInfoData json = new DesignHouseLayoutInfoData
        {
            ProvideVersion = index,
            mobileSelectDrawType = -1,
            ScanningJsonUrl = null
        };
        string tempInfo = JsonMapper.ToJson(json);
        CSencesController.Instance.uiSelectDesignHouseLayoutInfo(tempInfo);
        Close();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}

using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// What the app's scenes hold: their root objects with the scripts on them. The home panels start
/// shown, as UIManger.Start closes them all before it opens the first.
/// </summary>
public static class SceneSetup
{
    /// <summary>The home scene's panels, children of the UI root that UIManger registers.</summary>
    public static readonly Type[] HomePanels =
    {
        typeof(HomePanel), typeof(RegisterPanel), typeof(LoginPanel), typeof(PersonHomePanel), typeof(PersonAlertPanel),
        typeof(TipsPanel), typeof(JumpPanel), typeof(CustomerDataInfoPanel), typeof(CreateCustomPanel), typeof(CustomDetailsPanel),
        typeof(ActivityPanel), typeof(ShowActivityPanel), typeof(AbortUsPanel), typeof(RenderMangerPanel), typeof(ShowSingleProduct),
        typeof(ViewSolutionsDetailsPanel), typeof(LoadSolutionImagePanel), typeof(SingleItemFiltter), typeof(SingleSelectCustomerPanel), typeof(BuyRenderPanel),
    };

    public static void Register()
    {
        StandIn.RegisterScene(0, "PersonHomeScene", BuildHome);
    }

    static void BuildHome()
    {
        new GameObject("EventSystem", typeof(EventSystem));
        new GameObject("PCController", typeof(PCController));
        new GameObject("AlertGlobalTipPanel", typeof(RectTransform), typeof(AlertGlobalTipPanel));
        new GameObject("LoadingPanel", typeof(RectTransform), typeof(LoadingPanel));
        GameObject root = new GameObject("UIRoot", typeof(RectTransform), typeof(Canvas));
        foreach (Type panel in HomePanels)
        {
            GameObject go = new GameObject(panel.Name, typeof(RectTransform), panel);
            go.transform.SetParent(root.transform, false);
        }
        // The activity list's first child is the hidden row template that ActivityPanel copies and its Close keeps.
        ActivityPanel activity = root.GetComponentInChildren<ActivityPanel>();
        activity.buttonPrefab = activity.transform.Find("parent/buttonPrefab").gameObject;
        activity.buttonPrefab.SetActive(false);
        activity.parent = activity.buttonPrefab.transform.parent;
        root.AddComponent<UIManger>();
        new GameObject("MobileController", typeof(MobileController));
        new GameObject("HouseUIManger", typeof(RectTransform), typeof(Canvas), typeof(HouseUIManger));
        // The phone UI (its panels load under this root) is shown on a mobile platform.
        GameObject mobile = new GameObject("PanelManger", typeof(RectTransform), typeof(Canvas), typeof(PanelManger));
        new GameObject("MoblieTopPanel", typeof(RectTransform), typeof(MoblieTopPanel)).transform.SetParent(mobile.transform, false);
        new GameObject("MoblieBottomPanel", typeof(RectTransform), typeof(MoblieBottomPanel)).transform.SetParent(mobile.transform, false);
        mobile.SetActive(Application.isMobilePlatform);
    }
}

using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// What the app's scenes hold: their root objects with the scripts on them. The home panels start
/// shown, as UIManger.Start closes them all before it opens the first. Scene 1 (the design scene) holds
/// the 2D camera with the house anchor, the 3D camera, the drawing scripts with their gesture
/// recognizers and the design UI root with every UIBase popup.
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
        StandIn.RegisterScene(1, "OwnerDesign", BuildDesign);
        StandIn.LeaveUnassigned(typeof(DrawRoomScript), "currentChooseWall", "currentChooseFloor", "currentChooseRoom", "currentChooseProduct", "currentChoosePoint");
    }

    /// <summary>The design scene's drawing scripts, on the house anchor with the 2D gesture recognizers.</summary>
    public static readonly Type[] DesignScripts =
    {
        typeof(DrawRoomScript), typeof(DrawHouseImage), typeof(CHouse2D_UndoAndRedo), typeof(ShareMethods), typeof(DragPoingOrWall),
        typeof(WallCenterLineDrawScript), typeof(DrawWallSizeInfo), typeof(FreeDrawRoom), typeof(CustomDrawCreateObj), typeof(DrawLineTo2D),
        typeof(AccurateDrawShareMathods), typeof(AccurateDrawCreateGObj), typeof(AccurateDrawRoom), typeof(DownloadAndCreateAssect),
        typeof(DownloadManage), typeof(FastLoadShowRoom), typeof(ChangeProduct), typeof(DrawCeilingPartition),
        typeof(EditSculptureFurredCeiling), typeof(DragProductToU3D), typeof(CHouse3D_DragObject), typeof(PCController),
    };

    static void BuildDesign()
    {
        new GameObject("EventSystem", typeof(EventSystem));
        GameObject camera2D = new GameObject("Camera2D", typeof(Camera), typeof(UICamera));
        camera2D.tag = "MainCamera";
        Camera camera = camera2D.GetComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 540; // a screen pixel is a plan unit
        // As NGUI's 2D cameras, its near plane lies behind it: a new plan puts the house anchor back at the camera's own spot.
        camera.nearClipPlane = -1000;
        camera2D.transform.position = new Vector3(0, 0, -100);
        // The house anchor (the 2D plan's parent) carries the drawing scripts and the 2D gesture recognizers.
        GameObject anchor = new GameObject("HouseAnchor", DesignScripts);
        anchor.AddComponent<CHouse2D>();
        anchor.transform.SetParent(camera2D.transform, false);
        anchor.transform.localPosition = new Vector3(0, 0, 100);
        DrawRoomScript draw = anchor.GetComponent<DrawRoomScript>();
        draw.houseParent = anchor;
        // A pinch zooms about its pivot (houseAnParent, beside the anchor), moved to where the pinch meets the background board behind the plan.
        draw.houseAnParent = new GameObject("houseAnParent").transform;
        draw.houseAnParent.SetParent(camera2D.transform, false);
        GameObject board = new GameObject("DrawBG");
        board.tag = "DrawBG";
        // Well beyond the screen, but only 5000 down: clear of the 3D house below (y -10000), so that in 3D only the 3D house answers taps.
        board.AddComponent<BoxCollider>().size = new Vector3(100000, 10000, 0);
        board.transform.SetParent(camera2D.transform, false);
        board.transform.localPosition = new Vector3(0, 0, 110);
        // The prefabs (not shown in the scene) with the parts the code looks for among their children.
        Transform prefabs = new GameObject("Prefabs").transform;
        prefabs.gameObject.SetActive(false);
        foreach (string part in new[] { "Sprite_A", "Sprite_B", "BOX" }) prefabs.Find("wallPrefab/" + part);
        // A wall is tapped on its BOX child (tagged as walls are), whose collider follows the widget's size (the wall's length).
        GameObject wallBox = prefabs.Find("wallPrefab/BOX").gameObject;
        wallBox.tag = "Wall";
        wallBox.AddComponent<BoxCollider>().size = Vector3.zero;
        wallBox.AddComponent<UIWidget>().autoResizeBoxCollider = true;
        draw.wallPrefab = prefabs.Find("wallPrefab").gameObject;
        draw.pointPrefab = prefabs.Find("pointPrefab").gameObject;
        draw.floorPrefab = prefabs.Find("floorPrefab").gameObject;
        AddRecognizers(anchor, true);
        // The helper point a tap on overlapping furniture is measured with (ShareMethods.OverlapProductSuperstratum).
        new GameObject("OverlapProductPoint").transform.SetParent(anchor.transform, false);
        // The tracing image's scale bar (shown with the image, over the plan): the bar and its two ends (above the bar), dragged through NGUI.
        foreach (string part in new[] { "bilichiObj", "LeftDragPoint", "RightDragPoint" })
        {
            GameObject go = new GameObject(part, typeof(BilichiDrag), typeof(BoxCollider));
            if (part != "bilichiObj") go.AddComponent<UISprite>().depth = 1;
            go.GetComponent<BoxCollider>().size = new Vector3(40, 40, 0);
            go.transform.SetParent(anchor.transform, false);
            go.transform.localPosition = new Vector3(part == "bilichiObj" ? 0 : part == "LeftDragPoint" ? -100 : 100, 0, -20);
            go.SetActive(false);
        }
        // The accurate plan's size handles at the two ends of a chosen door or window, named as the drag end reads them.
        AccurateDrawCreateGObj accurate = anchor.GetComponent<AccurateDrawCreateGObj>();
        accurate.accurateDraw2DParent = new GameObject("accurateDraw2DParent");
        accurate.accurateDraw2DParent.transform.SetParent(anchor.transform, false);
        accurate.LeftSanJiaoPrefab = SizeHandle(accurate, "left");
        accurate.RightSanJiaoPrefab = SizeHandle(accurate, "right");
        // The scale bar, a sprite with its length label, over the 2D view.
        GameObject scaleBar = new GameObject("bilichiBar", typeof(UISprite));
        new GameObject("Label", typeof(UILabel)).transform.SetParent(scaleBar.transform, false);
        GameObject camera3D = new GameObject("Camera3D", typeof(Camera), typeof(TBOrbit), typeof(CHouse3D_Set3DCameraTarget));
        camera3D.GetComponent<Camera>().enabled = false;
        camera3D.GetComponent<Camera>().nearClipPlane = 0.01f;
        camera3D.GetComponent<TBOrbit>().enabled = false;
        draw.cHouse3D_Set3DCam = camera3D.GetComponent<CHouse3D_Set3DCameraTarget>();
        new GameObject("Initial", typeof(ChangeDoorWin));
        // The 3D house (walls, floors and ceilings under CHouse3D, products under furniturePanel) lies far below the 2D plan,
        // so rays of the one view never meet the other's objects.
        Transform world3D = new GameObject("House3D").transform;
        world3D.position = new Vector3(0, -10000, 0);
        GameObject house3D = new GameObject("CHouse3D", typeof(CHouse3D));
        house3D.transform.SetParent(world3D, false);
        draw.cHouse3D = house3D.GetComponent<CHouse3D>();
        foreach (string part in new[] { "furniturePanel", "boDaXianParent", "CeilingPartitionParent", "threeDJianTou", "cameraRoam" })
            new GameObject(part).transform.SetParent(world3D, false);
        foreach (Behaviour recognizer in AddRecognizers(house3D, false)) recognizer.enabled = false;
        GameObject root = new GameObject("DesignUIRoot", typeof(RectTransform), typeof(Canvas));
        // The popups start hidden; the top bar and the left menu are the design's main screen.
        foreach (Type popup in typeof(UIBase).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(UIBase)) && !t.IsAbstract))
        {
            GameObject go = new GameObject(popup.Name, typeof(RectTransform), popup);
            go.transform.SetParent(root.transform, false);
            go.SetActive(popup == typeof(TopOpratePanel) || popup == typeof(LeftMenuManger));
        }
        // The AI room list's rows are copies of the hidden row template under it.
        AIRoomPanel aiRooms = root.GetComponentInChildren<AIRoomPanel>(true);
        aiRooms.aiRoomPrefab = aiRooms.transform.Find("aiRoomParent/aiRoomPrefab").gameObject.AddComponent<DragAIRoomImage>();
        aiRooms.aiRoomPrefab.gameObject.SetActive(false);
        aiRooms.aiRoomParent = aiRooms.aiRoomPrefab.transform.parent;
        // The product list's rows are copies of the hidden row template under it.
        ProductListPanel products = root.GetComponentInChildren<ProductListPanel>(true);
        products.productPrefab = products.transform.Find("productParent/productPrefab").GetComponent<Button>();
        products.productPrefab.gameObject.SetActive(false);
        products.productParent = products.productPrefab.transform.parent;
        root.AddComponent<UIBaseManger>();
        // The picture of a product being dragged from the product list onto the plan, with its buy button.
        new GameObject("DragImage", typeof(RectTransform), typeof(Image), typeof(CanvasGroup), typeof(DragImage)).transform.SetParent(root.transform, false);
    }

    static GameObject SizeHandle(AccurateDrawCreateGObj accurate, string name)
    {
        GameObject handle = new GameObject(name, typeof(BoxCollider));
        handle.tag = "MoveAccurate";
        handle.GetComponent<BoxCollider>().size = new Vector3(30, 30, 1);
        handle.transform.SetParent(accurate.accurateDraw2DParent.transform, false);
        handle.SetActive(false);
        return handle;
    }

    /// <summary>Tap, double tap, long press, one- and two-finger drag and pinch recognizers, and in 2D the finger detectors.</summary>
    static Behaviour[] AddRecognizers(GameObject go, bool fingers)
    {
        go.AddComponent<TapRecognizer>();
        go.AddComponent<TapRecognizer>().RequiredTaps = 2;
        go.AddComponent<LongPressRecognizer>();
        go.AddComponent<DragRecognizer>();
        go.AddComponent<DragRecognizer>().RequiredFingerCount = 2;
        go.AddComponent<PinchRecognizer>();
        if (fingers)
        {
            go.AddComponent<FingerDownDetector>();
            go.AddComponent<FingerUpDetector>();
            go.AddComponent<FingerMotionDetector>();
        }
        return go.GetComponents<Behaviour>().Where(b => b.GetType().Name.EndsWith("Recognizer")).ToArray();
    }

    static void BuildHome()
    {
        new GameObject("EventSystem", typeof(EventSystem));
        new GameObject("PCController", typeof(PCController));
        new GameObject("AlertGlobalTipPanel", typeof(RectTransform), typeof(AlertGlobalTipPanel));
        new GameObject("LoadingPanel", typeof(RectTransform), typeof(LoadingPanel));
        new GameObject("AiRoomCancelPanel", typeof(RectTransform), typeof(AiRoomCancelPanel));
        new GameObject("UnityToPC", typeof(UnityToPC));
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
        // The client's solution rows are copies of the hidden row template under the solution list.
        CustomDetailsPanel details = root.GetComponentInChildren<CustomDetailsPanel>();
        details.solutionPrefab = details.transform.Find("solutionParent/solutionPrefab").gameObject.AddComponent<SolutionButtonNode>();
        details.solutionPrefab.gameObject.SetActive(false);
        details.solutionParent = details.solutionPrefab.transform.parent;
        // A solution's edit and save-as buttons are shown with editOrSaveGame.
        ViewSolutionsDetailsPanel view = root.GetComponentInChildren<ViewSolutionsDetailsPanel>();
        view.editorBtn = view.transform.Find("editOrSaveGame/editorBtn").GetComponent<Button>();
        view.saveAsBtn = view.transform.Find("editOrSaveGame/saveAsBtn").GetComponent<Button>();
        view.editOrSaveGame = view.editorBtn.transform.parent.gameObject;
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
